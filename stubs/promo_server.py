# Stand-in for the cross-promotion server that APIBridge names: serves the promotions JSON,
# a thumbnail/interstitial image and a short video from stubs/promo/, on loopback only,
# and prints each impression and click it receives. Usage: python3 stubs/promo_server.py PORT
import os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.join(os.path.dirname(os.path.abspath(__file__)), "promo")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        base = "http://127.0.0.1:%d" % self.server.server_port
        path, _, query = self.path.partition("?")
        if path == "/json/":
            with open(os.path.join(HERE, "promotions.json")) as f:
                body = f.read().replace("{base}", base).encode()
        elif path.startswith("/promo/") and os.path.isfile(os.path.join(HERE, os.path.basename(path))):
            with open(os.path.join(HERE, os.path.basename(path)), "rb") as f:
                body = f.read()
        elif path == "/promotions/" and query:
            print("promotions " + query, flush=True)
            body = b"ok"
        else:
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
    print("listening %d" % server.server_port, flush=True)
    server.serve_forever()
