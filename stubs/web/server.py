#!/usr/bin/env python3
"""STAND-IN for the product's web services, which cannot be had here: sync.example (links, slides,
slide pages, login test, error reports), product-site.example (version check) and installs.example
(install and uninstall notices). One small server on 127.0.0.1 takes the requests the way an HTTP
proxy receives them (the absolute URL in the request line), routes them by path, keeps what arrives
(records in memory, uploaded files under --data) and answers as the program expects. Sign-in is not
rebuilt: any GUID that is not empty is accepted. GET /records shows what it holds, as JSON.

    python3 stubs/web/server.py --port 8765 --data /tmp/web-data --latest 12
The program reaches it through http_proxy=http://127.0.0.1:8765.
"""
import argparse
import email
import json
import os
import threading
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit

LOCK = threading.Lock()
RECORDS = {"links": {}, "slides": {}, "pages": {}, "logins": [], "exceptions": [],
           "installs": [], "version_checks": []}
FILES = {}  # share path -> stored file
SETTINGS = {"data": "web-data", "latest": 12}


def uploaded_file(handler):
    """The file of a multipart POST (WebClient.UploadFile): its name and bytes."""
    body = handler.rfile.read(int(handler.headers.get("Content-Length", 0)))
    head = b"Content-Type: " + handler.headers["Content-Type"].encode() + b"\r\n\r\n"
    for part in email.message_from_bytes(head + body).walk():
        if part.get_filename():
            return part.get_filename(), part.get_payload(decode=True)
    return "", b""


def store(name, data):
    """Keeps an upload under the data folder and returns the share path that serves it."""
    path = "/share/" + uuid.uuid4().hex + "/" + os.path.basename(name)
    file = os.path.join(SETTINGS["data"], path.replace("/", "_"))
    with open(file, "wb") as f:
        f.write(data)
    FILES[path] = file
    return path


def file_up(handler, q):
    links = RECORDS["links"].setdefault(q.get("GUID", ""), {})
    if handler.command == "POST":
        name, data = uploaded_file(handler)
        if name in links and "file" in links[name]:
            return "RECORD ALREADY EXIST"
        links[name] = dict(q, file=store(name, data))
        return "SUCCESS"
    links.setdefault(q.get("IMAGE_GUID", ""), {}).update(q)
    return "SUCCESS"


def slide_up(handler, q):
    name, data = uploaded_file(handler)
    path = store(name, data)
    RECORDS["slides"].setdefault(q.get("GUID", ""), {})[name] = dict(q, path=path)
    return "SUCCESS|" + path


def slide_up_upd(handler, q):
    slides = RECORDS["slides"].get(q.get("GUID", ""), {})
    name = q.get("IMG_NAME", "")
    if name not in slides:
        return "NOT FOUND"
    if q.get("ACT") == "DEL":
        FILES.pop(slides.pop(name)["path"], None)
    else:
        slides[name].update(q)
    return "SUCCESS"


def slide_page_up(handler, q):
    path = "/share/page/" + q.get("pageGuid", "")
    RECORDS["pages"][q.get("pageGuid", "")] = dict(q, path=path)
    return "SUCCESS|" + path


def page_listing(guid):
    return "\n".join(s["path"] for slides in RECORDS["slides"].values()
                     for s in slides.values() if s.get("Page_GUID") == guid)


def interface(handler, q):
    RECORDS["logins"].append(q.get("GUID", ""))
    return "SUCCESS" if q.get("GUID") else "FAILED"


def exception(handler, q):
    RECORDS["exceptions"].append(q.get("EXC", ""))
    return "SUCCESS"


def ins_unins(handler, q):
    RECORDS["installs"].append(q.get("ActionType", ""))
    return "SUCCESS"


def version_check(handler, q):
    RECORDS["version_checks"].append(q.get("Version", ""))
    version = q.get("Version", "")
    return "TRUE NEW VERSION" if version.isdigit() and int(version) < SETTINGS["latest"] else "FALSE"


ROUTES = {"/Acct/Interface/FileUp.aspx": file_up, "/Acct/Interface/SlideUp.aspx": slide_up,
          "/Acct/Interface/SlideUpUpd.aspx": slide_up_upd,
          "/Acct/Interface/SlidePageUp.aspx": slide_page_up,
          "/Acct/Interface/Interface.aspx": interface, "/Acct/Interface/Exception.aspx": exception,
          "/Acct/Interface/InsUnins.aspx": ins_unins,
          "/Acct/Interface/VersionCheck.aspx": version_check}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, status, body, ctype="text/plain"):
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def route(self):
        url = urlsplit(self.path)
        q = dict(parse_qsl(url.query, keep_blank_values=True))
        with LOCK:
            if url.path in ROUTES:
                return self.answer(200, ROUTES[url.path](self, q).encode())
            if url.path == "/records":
                return self.answer(200, json.dumps(RECORDS, indent=1).encode(), "application/json")
            if url.path in FILES:
                with open(FILES[url.path], "rb") as f:
                    return self.answer(200, f.read(), "image/png")
            if url.path.startswith("/share/page/") and url.path[12:] in RECORDS["pages"]:
                return self.answer(200, page_listing(url.path[12:]).encode())
        self.answer(404, b"NOT FOUND")

    do_GET = route
    do_POST = route


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8765)
    parser.add_argument("--data", default="web-data")
    parser.add_argument("--latest", type=int, default=12,
                        help="latest version, as VersionCheck.aspx receives it (major and minor joined)")
    args = parser.parse_args()
    SETTINGS.update(data=args.data, latest=args.latest)
    os.makedirs(args.data, exist_ok=True)
    ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
