#!/usr/bin/env python3
# A stand-in for the RFID terminal service (SessionVariables.RfidBaseURL), not the device: it answers
# POST api/RFID/InitiateCommunication on 127.0.0.1 as RFIDInitiateCommunication expects, with a card number
# for a read ("R") or a write ("W") and no card for anything else. Port: first argument, or WEBCLUB_RFID_PORT, or 14349.
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

CARD_NUMBER = "E2003412AB01"


class Terminal(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        if self.path.rstrip("/").lower() != "/api/rfid/initiatecommunication":
            self.send_error(404)
            return
        length = int(self.headers.get("Content-Length") or 0)
        try:
            request = json.loads(self.rfile.read(length) or b"{}")
        except ValueError:
            self.send_error(400)
            return
        kind = request.get("CommunicationType") or ""
        card = CARD_NUMBER if kind in ("R", "W") else ""
        answer = {
            "Status": "200",
            "StatusDescription": "Card read" if kind == "R" else "Card written" if kind == "W" else "No card",
            "CommunicationType": kind,
            "RFIDTerminalId": request.get("RFIDTerminalId"),
            "Data": request.get("Data"),
            "CardNumber": card,
            "UserId": request.get("UserId"),
        }
        body = json.dumps(answer).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        sys.stderr.write("%s\n" % (format % args))


if __name__ == "__main__":
    port = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("WEBCLUB_RFID_PORT", "14349"))
    server = ThreadingHTTPServer(("127.0.0.1", port), Terminal)
    print("listening on 127.0.0.1:%d" % port, flush=True)
    server.serve_forever()
