"""A stand-in for the fax web service that WebServiceMessage talks to.

Usage: python3 faxservice.py PORT USER PASSWORD FOLDER

Binds 127.0.0.1:PORT and holds one account. Requests are matched by the last path segment, so
any base path works (e.g. http://127.0.0.1:PORT/fax as the WebServiceUrl setting):
  POST .../validate  form user, password: answers "success" or the error text.
  POST .../send      form user, password, the message fields, SoftwareClientVersion and
                     FileName1/FileData1, FileName2/FileData2, ... (data as base64): stores the
                     fax in FOLDER/<job id>/ (fax.json with its fields, plus the decoded files)
                     and answers the new job id; bad credentials or missing fields give an
                     error status with the error text as body.
"""
import base64
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

PORT, USER, PASSWORD, FOLDER = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]
BAD_LOGIN = "Invalid user name or password"


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        length = int(self.headers.get("Content-Length", 0))
        body = self.rfile.read(length).decode("utf-8")
        form = {k: v[0] for k, v in parse_qs(body, keep_blank_values=True).items()}
        action = self.path.split("?")[0].rstrip("/").split("/")[-1].lower()
        login_ok = form.get("user") == USER and form.get("password") == PASSWORD
        if action == "validate":
            self.answer(200, "success" if login_ok else BAD_LOGIN)
        elif action == "send":
            if not login_ok:
                self.answer(401, BAD_LOGIN)
            else:
                self.send_fax(form)
        else:
            self.answer(404, "Unknown request " + self.path)

    def send_fax(self, form):
        files = []
        n = 1
        while "FileName%d" % n in form:
            files.append((os.path.basename(form["FileName%d" % n]),
                          base64.b64decode(form.get("FileData%d" % n, ""))))
            n += 1
        if not form.get("FaxNumber"):
            return self.answer(400, "Fax number is required")
        if not files and not form.get("CoverName"):
            return self.answer(400, "No document or cover page to send")
        ids = [int(d) for d in os.listdir(FOLDER) if d.isdigit()]
        job_id = str(max(ids, default=0) + 1)
        job_folder = os.path.join(FOLDER, job_id)
        os.makedirs(job_folder)
        fields = {k: v for k, v in form.items() if k != "password" and not k.startswith("FileData")}
        with open(os.path.join(job_folder, "fax.json"), "w") as f:
            json.dump(fields, f, indent=1)
        for name, data in files:
            with open(os.path.join(job_folder, name), "wb") as f:
                f.write(data)
        self.answer(200, job_id + "\n")

    def answer(self, status, text):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    os.makedirs(FOLDER, exist_ok=True)
    HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
