"""Stand-in for the recharge partner's SOAP service (RecargaParceiroSoap, SOAP 1.1 document/literal).

Answers the two operations the back office calls, RealizarRecarga2 and ConfirmarRecarga (acao 1
confirms, 0 cancels), checking user and the MD5 of user + password + dataHora (yyyyMMddHHmmss)
against dados.json, the cards it knows, and the UUIDs it has received with their state.
Usage: python3 recarga_parceiro.py [port] (default 8082, on 127.0.0.1).
"""
import hashlib, json, os, sys, threading
import xml.etree.ElementTree as ET
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

SOAP = 'http://schemas.xmlsoap.org/soap/envelope/'
NS = 'http://www.fenvalia.com.br/recargaoffline'
NS_RET = 'http://www.amtu.com.br/recargaoffline'
with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), 'dados.json')) as f:
    DADOS = json.load(f)
digitos = lambda s: ''.join(c for c in s if c.isdigit())
CARTOES = {digitos(c) for c in DADOS['cartoes']}
UUIDS = {}  # uuid -> 'realizada' | 'confirmada' | 'cancelada'
trava = threading.Lock()


def autenticar(p):
    if p.get('usuario') != DADOS['usuario']:
        return 2
    hora = p.get('dataHora', '')[:19].replace('-', '').replace('T', '').replace(':', '')
    senha = hashlib.md5((DADOS['usuario'] + DADOS['senha'] + hora).encode('utf-8')).hexdigest()
    return 0 if p.get('senha') == senha else 4


def realizar(p):
    codigo = autenticar(p)
    if codigo:
        return codigo
    if p.get('uuid') in UUIDS:
        return 8
    if digitos(p.get('codExtCartao', '')) not in CARTOES:
        return 10
    UUIDS[p['uuid']] = 'realizada'
    return 0


def confirmar(p):
    codigo = autenticar(p)
    if codigo:
        return codigo
    if p.get('uuid') not in UUIDS:
        return 15
    if UUIDS[p['uuid']] != 'realizada':
        return 16
    if p.get('acao') not in ('0', '1'):
        return 22
    UUIDS[p['uuid']] = 'confirmada' if p['acao'] == '1' else 'cancelada'
    return 0


OPERACOES = {'RealizarRecarga2': realizar, 'ConfirmarRecarga': confirmar}


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def do_POST(self):
        corpo = ET.fromstring(self.rfile.read(int(self.headers['Content-Length'])))
        pedido = corpo.find('{%s}Body' % SOAP)[0]
        nome = pedido.tag.split('}')[1]
        p = {e.tag.split('}')[1]: e.text or '' for e in pedido}
        if nome not in OPERACOES:
            return self.responder(500, '<s:Fault><faultcode>s:Client</faultcode><faultstring>Operação desconhecida: %s</faultstring></s:Fault>' % escape(nome))
        with trava:
            codigo = OPERACOES[nome](p)
        self.responder(200, '<%sResponse xmlns="%s"><%sResult xmlns:a="%s"><a:codigo_Ret>%d</a:codigo_Ret>'
                       '<a:dataHora_Ret>%s</a:dataHora_Ret><a:uuid_Ret>%s</a:uuid_Ret></%sResult></%sResponse>'
                       % (nome, NS, nome, NS_RET, codigo, datetime.now().isoformat(timespec='seconds'), escape(p.get('uuid', '')), nome, nome))

    def responder(self, status, conteudo):
        dados = ('<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="%s"><s:Body>%s</s:Body></s:Envelope>' % (SOAP, conteudo)).encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(dados)))
        self.end_headers()
        self.wfile.write(dados)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8082), Handler).serve_forever()
