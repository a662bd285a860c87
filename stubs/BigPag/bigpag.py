"""Stand-in for the BigPag payment API (GET /Transaction/GetByPeriod).

Checks the Authorization header against the key in the data file, then returns the payments of
the data file whose creationDate lies in [startDate, endDate], page pageIndex (from 1) of
pageSize items, in BigPag's envelope {payload: {items, pageSettings}, isSuccess, failureReason}.
Usage: python3 bigpag.py [data.json] [port] (defaults: pagamentos.json beside it, 8083, on 127.0.0.1).
"""
import json, os, sys
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

ARQUIVO = sys.argv[1] if len(sys.argv) > 1 else os.path.join(os.path.dirname(os.path.abspath(__file__)), 'pagamentos.json')
with open(ARQUIVO) as f:
    DADOS = json.load(f)


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != '/Transaction/GetByPeriod':
            return self.responder(404, {'isSuccess': False, 'failureReason': 'Not found'})
        if self.headers.get('Authorization') != DADOS['chave']:
            return self.responder(401, {'isSuccess': False, 'failureReason': 'Unauthorized'})
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        inicio, fim = datetime.fromisoformat(q['startDate']), datetime.fromisoformat(q['endDate'])
        indice, tamanho = int(q['pageIndex']), int(q['pageSize'])
        itens = [p for p in DADOS['pagamentos'] if inicio <= datetime.fromisoformat(p['creationDate']) <= fim]
        pagina = itens[(indice - 1) * tamanho:indice * tamanho] if indice > 0 else []
        self.responder(200, {'payload': {'items': pagina, 'pageSettings': {'index': indice, 'size': tamanho, 'total': len(itens)}},
                             'isSuccess': True, 'failureReason': None})

    def responder(self, status, objeto):
        dados = json.dumps(objeto).encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(dados)))
        self.end_headers()
        self.wfile.write(dados)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[2]) if len(sys.argv) > 2 else 8083), Handler).serve_forever()
