#!/usr/bin/python3
# Stand-in for the report service (a server this machine lacks), written for this project: takes the
# client that the updater registers (POST /maintenance/api/updateclient, JSON) and keeps it in a file.
# Answers 200 when clientname, host and database are given, 400 with a message otherwise.
# Usage: python3 server.py <client.json> [port]   (port 5080 by default)
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


class ReportServiceHandler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        if self.path != "/maintenance/api/updateclient":
            self.answer(404, "Not found: " + self.path)
            return
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            client = json.loads(body)
        except ValueError:
            self.answer(400, "The request body is not JSON.")
            return
        missing = [key for key in ("clientname", "host", "database")
                   if not isinstance(client, dict) or not client.get(key)]
        if missing:
            self.answer(400, "Missing: " + ", ".join(missing))
            return
        with open(self.server.client_file, "w") as file:
            json.dump(client, file, indent=2)
        self.answer(200, "Client " + client["clientname"] + " updated.")

    def answer(self, status, message):
        body = json.dumps({"message": message}).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 5080
    # Threaded, so that a client keeping its connection open does not hold up the next one.
    server = ThreadingHTTPServer(("127.0.0.1", port), ReportServiceHandler)
    server.client_file = sys.argv[1]
    server.serve_forever()


if __name__ == "__main__":
    main()
