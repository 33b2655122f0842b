#!/usr/bin/env python3
"""Stand-in for the maker's receipt-validation server (store.php), on loopback. It refuses every
receipt (status 42001, Invalidated) and echoes the request's verify.code, as the protocol asks.
Usage: receipt_server.py [port]; port 0 (the default) takes a free one. Prints the port it took."""
import http.server, json, sys

class Handler(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        if not self.path.endswith('/store.php'):
            return self.send_error(404)
        try:
            verify = json.loads(self.rfile.read(int(self.headers.get('Content-Length', 0))))['verify']
            answer = {'success': True, 'data': {'verify': {'code': verify['code'], 'status': 42001}}}
        except (ValueError, KeyError, TypeError):
            answer = {'success': False}
        body = json.dumps(answer).encode()
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        print(self.address_string(), fmt % args, flush=True)

server = http.server.HTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
