#!/usr/bin/env python3
"""Stand-in for the translation server that ships beside the manager on Windows: it answers the
manager's requests (GET /status, / and /shutdown) and translates nothing.

Options: -p PORT, -g (use the GPU), -m MODEL, and -c default, which reads host, port, useGpu and
model from config.json in the working folder."""
import argparse
import json
import threading
from http.server import BaseHTTPRequestHandler, HTTPServer

parser = argparse.ArgumentParser()
parser.add_argument("-p", "--port", type=int, default=14341)
parser.add_argument("-g", "--gpu", action="store_true")
parser.add_argument("-m", "--model", default="")
parser.add_argument("-c", "--config")
options = parser.parse_args()
settings = {"host": "127.0.0.1", "port": options.port, "useGpu": options.gpu, "model": options.model}
if options.config == "default":
    with open("config.json") as config:
        saved = json.load(config)
    settings.update((key, saved[key]) for key in settings if key in saved)


class Handler(BaseHTTPRequestHandler):
    def answer(self, content_type, body):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        if self.path == "/status":
            status = {"status": "running", "model": settings["model"], "useGpu": settings["useGpu"]}
            self.answer("application/json", json.dumps(status).encode())
        elif self.path == "/shutdown":
            self.answer("text/plain", b"Shutting down")
            threading.Thread(target=self.server.shutdown).start()
        elif self.path == "/":
            self.answer("text/html", b"<html><body><h1>YOJET server</h1><p>The server is running.</p></body></html>")
        else:
            self.send_error(404)


server = HTTPServer((settings["host"], settings["port"]), Handler)
print("Listening on %s:%d" % (settings["host"], settings["port"]), flush=True)
server.serve_forever()
