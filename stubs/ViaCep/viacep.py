#!/usr/bin/env python3
"""Stand-in for the ViaCEP lookup service (http://viacep.com.br/ws/{cep}/json/) used by
Utils.Classes.Correios.BuscaCep.

It listens as the HTTP proxy that the program is set to use, so it receives absolute-URI requests
(GET http://viacep.com.br/ws/01001000/json/) and answers them from the addresses in
enderecos.json beside it: the address of a known CEP, {"erro": true} for an unknown one, 400 for
a path that is not /ws/<8 digits>/json/.

Usage: python3 viacep.py [port]   (default 8081, on 127.0.0.1)
"""
import json
import os
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "enderecos.json"), encoding="utf-8") as f:
    ENDERECOS = {e["cep"].replace("-", ""): e for e in json.load(f)["enderecos"]}


class ViaCep(BaseHTTPRequestHandler):
    def do_GET(self):
        m = re.fullmatch(r"/ws/(\d{8})/json/?", urlsplit(self.path).path)
        if not m:
            self.send_error(400)
            return
        corpo = json.dumps(ENDERECOS.get(m.group(1), {"erro": True}), ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(corpo)))
        self.end_headers()
        self.wfile.write(corpo)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8081), ViaCep).serve_forever()
