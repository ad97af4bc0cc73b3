#!/usr/bin/env python3
"""Stand-in for the support site's SOAP service (MmsContact, http://mms.example/wsMMS/mms.asmx),
a server that can't be had here. It answers getVersionInfo with the MmsInfo values it is given
at start, and any other operation with a SOAP fault. The program reaches it through
http_proxy=http://127.0.0.1:PORT, so a request's path is the service's absolute URL."""
import argparse
from http.server import BaseHTTPRequestHandler, HTTPServer
from xml.sax.saxutils import escape

NAMESPACE = "http://mms.example/wsMMS/"
ENVELOPE = ('<?xml version="1.0" encoding="utf-8"?>'
            '<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
            '<soap:Body>{}</soap:Body></soap:Envelope>')


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length", 0)))
        action = self.headers.get("SOAPAction", "").strip('"')
        if action == NAMESPACE + "getVersionInfo":
            info = self.server.info
            fields = "".join("<{0}>{1}</{0}>".format(name, escape(info[name]))
                             for name in ("urlNew", "urlUsu", "mesNew", "mesUsu", "newestVer"))
            body = ('<getVersionInfoResponse xmlns="{}"><getVersionInfoResult>{}'
                    '</getVersionInfoResult></getVersionInfoResponse>').format(NAMESPACE, fields)
            status = 200
        else:
            body = ("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
                    "Unknown operation: {}</faultstring></soap:Fault>").format(escape(action))
            status = 500
        data = ENVELOPE.format(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    parser = argparse.ArgumentParser(description=__doc__)
    parser.add_argument("--port", type=int, default=8931)
    parser.add_argument("--newestVer", required=True)
    parser.add_argument("--mesNew", required=True)
    parser.add_argument("--urlNew", required=True)
    parser.add_argument("--mesUsu", required=True)
    parser.add_argument("--urlUsu", required=True)
    args = parser.parse_args()
    server = HTTPServer(("127.0.0.1", args.port), Handler)
    server.info = vars(args)
    server.serve_forever()


if __name__ == "__main__":
    main()
