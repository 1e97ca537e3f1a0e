#!/usr/bin/env python3
"""Stand-in for the telemetry server (pings.example/entt), which can't be had here.

Listens on 127.0.0.1 only and is reached as the HTTP proxy of a run (http_proxy=http://127.0.0.1:PORT):
EnttTelemetry.sendCEDRequest POSTs each ping as a url-encoded form to http://pings.example/entt, the
proxy gets that request, and this records the form it carries as one JSON line, then answers 200.

    python3 stubs/TelemetryReceiver/telemetry_receiver.py [PORT] [RECORD_FILE]   # 8765, pings.jsonl
"""
import json, sys, time
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qsl, urlsplit

RECORD = sys.argv[2] if len(sys.argv) > 2 else 'pings.jsonl'


class Receiver(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length') or 0)).decode('ascii', 'replace')
        url = urlsplit(self.path)
        form = parse_qsl(body, keep_blank_values=True)  # pairs, in order: a name may come twice
        with open(RECORD, 'a', encoding='utf-8') as f:
            f.write(json.dumps({'time': time.strftime('%Y-%m-%dT%H:%M:%SZ', time.gmtime()),
                                'host': url.netloc or self.headers.get('Host'), 'path': url.path,
                                'form': form}) + '\n')
        self.send_response(200)
        self.send_header('Content-Length', '0')
        self.end_headers()


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    HTTPServer(('127.0.0.1', port), Receiver).serve_forever()
