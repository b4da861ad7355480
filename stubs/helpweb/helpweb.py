#!/usr/bin/env python3
"""Stand-in for the help web server of 004's MainFrm (http://help.example/EMHelp/..., not in the repo).

MainFrm downloads http://help.example/EMHelp/<language>/<HelpFile> with WebClient; a run points
http_proxy at this server, so the request comes here with the whole URL. It answers with the PDF
of that name from this folder (the sample ExamHelp.pdf) and 404 for any other request.
Start: stubs/helpweb/start.sh [port]      (default 8083)
"""
import os
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        m = re.fullmatch(r"http://help\.example/EMHelp/[^/]+/([^/]+\.pdf)", self.path)
        if not m or not os.path.isfile(os.path.join(HERE, m.group(1))):
            self.send_error(404)
            return
        with open(os.path.join(HERE, m.group(1)), "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/pdf")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8083), Handler).serve_forever()
