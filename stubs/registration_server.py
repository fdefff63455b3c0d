#!/usr/bin/env python3
"""Stand-in for the SOAP registration server (a licence server): it always refuses.

It answers every SOAP call posted to any path on 127.0.0.1:PORT with an empty
<GetRegistrationResponse>, which the program's client reads as "no registration".
Usage: python3 stubs/registration_server.py PORT
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

ANSWER = b"""<?xml version="1.0" encoding="utf-8"?>
<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">
<soap:Body><GetRegistrationResponse xmlns="http://torralor.com/webservices/" /></soap:Body>
</soap:Envelope>"""


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length", 0)))
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(ANSWER)))
        self.end_headers()
        self.wfile.write(ANSWER)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
