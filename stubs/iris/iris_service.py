# 替身服务：代替医保平台的IRIS服务(/insu)、HIS的IRIS服务(/his)与医保中心文件下载(/center)，数据来自 iris.sql
import json
import os
import sqlite3
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

HOST, PORT = "127.0.0.1", 52773
DIRECTORY_PAGE_CODE = "09010059"

db = sqlite3.connect(":memory:")
db.row_factory = sqlite3.Row
with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "iris.sql"), encoding="utf-8") as f:
    db.executescript(f.read())


def rows(sql, args=()):
    return [dict(r) for r in db.execute(sql, args).fetchall()]


def insu(body):
    code, p = body.get("code"), (body.get("params") or [{}])[0]
    if code == "01030001":
        data = rows(p["sqlStr"])
        return {"total": len(data), "rows": data}
    if code == "09010003":
        sql, args = "SELECT * FROM INTERFACE WHERE HospitalDr = ?", [p.get("HospitalDr")]
        if str(p.get("InterfaceID", "")) != "":
            sql, args = sql + " AND ID = ?", args + [p["InterfaceID"]]
        return {"data": rows(sql, args)}
    if code == "09010075":
        data = rows("SELECT InsuRegionInterfaceDr FROM INSU_REGION WHERE InsuRegionDr = ?", [p.get("insuRegionDr")])
        if not data:
            raise LookupError("医保区域不存在：%s" % p.get("insuRegionDr"))
        return data[0]
    if code == "09010037":
        data = rows("SELECT MAX(VersionNO) AS VersionNO FROM DIRECTORY WHERE HospitalDr = ? AND InterfaceDr = ? AND HisType = ?",
                    [p.get("HospitalDr"), p.get("InterfaceDr"), p.get("HisType")])
        return data[0]
    if code == DIRECTORY_PAGE_CODE:
        page = body["pagination"][0]
        where = ("FROM DIRECTORY WHERE HospitalDr = ? AND InterfaceDr = ? AND HisType = ? AND Code LIKE ? AND Name LIKE ?")
        args = [p.get("HospitalDr"), p.get("InterfaceDr"), int(page["hisType"]) + 1,
                "%" + (p.get("Code") or "") + "%", "%" + (p.get("Name") or "") + "%"]
        total = db.execute("SELECT COUNT(*) " + where, args).fetchone()[0]
        size = int(page["pageSize"])
        data = rows("SELECT Code, Name, VersionNO " + where + " ORDER BY Code LIMIT ? OFFSET ?",
                    args + [size, (int(page["currentPage"]) - 1) * size])
        return {"total": total, "rows": data}
    raise LookupError("未知的服务编码：%s" % code)


def his(body):
    code, p = body.get("code"), (body.get("params") or [{}])[0]
    if code == "09010039":
        if p.get("hospID"):
            return {"data": rows("SELECT * FROM HIS_HOSPITAL WHERE hospID = ?", [p["hospID"]])}
        return {"data": rows("SELECT * FROM HIS_HOSPITAL")}
    raise LookupError("未知的服务编码：%s" % code)


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))) or b"{}")
        if self.path == "/center":
            return self.center(body)
        try:
            service = {"/insu": insu, "/his": his}[self.path]
            answer = {"errorCode": 0, "errorMessage": "", "result": service(body)}
        except Exception as e:
            answer = {"errorCode": -1, "errorMessage": str(e)}
        self.send(200, json.dumps(answer, ensure_ascii=False).encode("utf-8"), "application/json")

    def center(self, body):
        if body.get("infno") != "9102":
            return self.send(400, "仅支持9102文件下载".encode("utf-8"), "text/plain")
        name = body["input"]["fsDownloadIn"]["filename"]
        found = db.execute("SELECT content FROM CENTER_FILE WHERE filename = ?", [name]).fetchone()
        if found is None:
            return self.send(404, ("文件不存在：" + name).encode("utf-8"), "text/plain")
        self.send(200, found[0].encode("utf-8"), "application/octet-stream")

    def send(self, status, data, content_type):
        self.send_response(status)
        self.send_header("Content-Type", content_type + "; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, fmt, *args):
        sys.stderr.write("iris: " + fmt % args + "\n")


if __name__ == "__main__":
    print("iris stand-in on http://%s:%d" % (HOST, PORT), flush=True)
    HTTPServer((HOST, PORT), Handler).serve_forever()
