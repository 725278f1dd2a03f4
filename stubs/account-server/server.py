#!/usr/bin/env python3
"""Stand-in for the account sign-in service (the account server the app signs in with).

A plain local HTTP server on 127.0.0.1 that speaks what ActionBar.OAuthClient and
ActionBar.ApiClient send when ACCOUNT_SERVER_URL points here:

  GET  /authorize        sign-in page: accepts every sign-in and redirects (302) to the
                         redirect_uri with a one-time code and the same state
  any  /token            JSON {grant_type: authorization_code, code, code_verifier,
                         redirect_uri} or {grant_type: refresh_token, refresh_token}
                         -> {access_token, refresh_token, expires_in, token_type, user{id, name}}
  any  /logout           ends the session of the bearer token
  any  /s3385            session check (StringTable.uq()) -> {"s3386": bool, "s2630": bool}
                         (fields StringTable.ur() "valid" and StringTable.Oo() "trusted")
  any  /s3375            keep-alive (StringTable.uS())
  any  /s3380<method>    server methods (StringTable.ug() + method)

The app's own paths, field names and HTTP verb are hidden strings, which here read as their
placeholder tokens (accessor slot N -> "sN"), so the server answers those tokens; the app sends
its verb StringTable.uJ() ("s3368"), so any method is accepted. Sessions live in memory only.

Usage: server.py [port]   (or ACCOUNT_SERVER_PORT; default 8765)
       ACCOUNT_TOKEN_SECONDS sets the access token lifetime (default 3600).
"""
import base64
import hashlib
import json
import os
import secrets
import sys
import threading
import time
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlencode, urlsplit

CHECK_PATH = "/s3385"       # StringTable.uq()
KEEP_ALIVE_PATH = "/s3375"  # StringTable.uS()
METHOD_PREFIX = "/s3380"    # StringTable.ug()
VALID_FIELD = "s3386"       # StringTable.ur()
TRUSTED_FIELD = "s2630"     # StringTable.Oo()

TOKEN_SECONDS = int(os.environ.get("ACCOUNT_TOKEN_SECONDS", "3600"))
CODE_SECONDS = 600

lock = threading.Lock()
codes = {}      # code -> {challenge, redirect_uri, provider, expires}
sessions = {}   # access token -> {refresh, user, expires}
refreshes = {}  # refresh token -> {user}


def user_for(provider):
    """One local account per provider: every sign-in is accepted."""
    return {"id": str(uuid.uuid5(uuid.NAMESPACE_URL, "account:" + provider)),
            "name": "Local account (%s)" % provider}


def issue(user):
    """Fresh random tokens; the caller holds the lock."""
    access = secrets.token_urlsafe(32)
    refresh = secrets.token_urlsafe(32)
    sessions[access] = {"refresh": refresh, "user": user, "expires": time.time() + TOKEN_SECONDS}
    refreshes[refresh] = {"user": user}
    return {"access_token": access, "refresh_token": refresh, "expires_in": TOKEN_SECONDS,
            "token_type": "bearer", "user": user}


def s256(verifier):
    digest = hashlib.sha256(verifier.encode("ascii")).digest()
    return base64.urlsafe_b64encode(digest).decode("ascii").rstrip("=")


class Handler(BaseHTTPRequestHandler):
    def __getattr__(self, name):
        # The app's HTTP verb is a hidden string, so every method goes to the same dispatcher.
        if name.startswith("do_"):
            return self.dispatch
        raise AttributeError(name)

    def reply(self, status, body=None, headers=()):
        data = json.dumps(body if body is not None else {}).encode("utf-8")
        self.send_response(status)
        for key, value in headers:
            self.send_header(key, value)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(data)

    def body(self):
        length = int(self.headers.get("Content-Length") or 0)
        if length <= 0:
            return {}
        try:
            data = json.loads(self.rfile.read(length).decode("utf-8"))
        except ValueError:
            return None
        return data if isinstance(data, dict) else None

    def bearer(self):
        """The live session of the Authorization header's token (any scheme word), or None."""
        parts = (self.headers.get("Authorization") or "").split(" ")
        with lock:
            found = sessions.get(parts[-1]) if len(parts) == 2 else None
            if found is not None and found["expires"] <= time.time():
                return None
            return found

    def dispatch(self):
        path = urlsplit(self.path).path
        if path == "/authorize" and self.command in ("GET", "HEAD"):
            return self.authorize()
        if self.command in ("GET", "HEAD"):
            return self.reply(404, {"error": "not_found"})
        if path == "/token":
            return self.token()
        if path == "/logout":
            return self.logout()
        if path == CHECK_PATH:
            session = self.bearer()
            return self.reply(200, {VALID_FIELD: session is not None, TRUSTED_FIELD: False})
        if path == KEEP_ALIVE_PATH or path.startswith(METHOD_PREFIX):
            if self.bearer() is None:
                return self.reply(401, {"error": "invalid_token"})
            return self.reply(200, {})
        return self.reply(404, {"error": "not_found"})

    def authorize(self):
        query = {k: v[0] for k, v in parse_qs(urlsplit(self.path).query, keep_blank_values=True).items()}
        redirect = query.get("redirect_uri", "")
        state = query.get("state", "")
        challenge = query.get("code_challenge", "")
        if not redirect or not state or not challenge or query.get("code_challenge_method", "S256") != "S256":
            return self.reply(400, {"error": "invalid_request"})
        code = secrets.token_urlsafe(24)
        with lock:
            codes[code] = {"challenge": challenge, "redirect_uri": redirect,
                           "provider": query.get("provider", ""), "expires": time.time() + CODE_SECONDS}
        location = redirect + ("&" if "?" in redirect else "?") + urlencode({"code": code, "state": state})
        self.reply(302, {}, [("Location", location), ("Cache-Control", "no-store")])

    def token(self):
        data = self.body()
        if data is None:
            return self.reply(400, {"error": "invalid_request"})
        grant = data.get("grant_type")
        with lock:
            if grant == "authorization_code":
                entry = codes.pop(str(data.get("code", "")), None)
                if (entry is None or entry["expires"] <= time.time()
                        or entry["redirect_uri"] != data.get("redirect_uri")
                        or s256(str(data.get("code_verifier", ""))) != entry["challenge"]):
                    return self.reply(403, {"error": "invalid_grant"})
                return self.reply(200, issue(user_for(entry["provider"])))
            if grant == "refresh_token":
                entry = refreshes.pop(str(data.get("refresh_token", "")), None)
                if entry is None:
                    return self.reply(403, {"error": "invalid_grant"})
                # The old access token ends with its refresh token.
                for access in [a for a, s in sessions.items() if s["refresh"] == data.get("refresh_token")]:
                    del sessions[access]
                return self.reply(200, issue(entry["user"]))
        return self.reply(400, {"error": "unsupported_grant_type"})

    def logout(self):
        parts = (self.headers.get("Authorization") or "").split(" ")
        with lock:
            session = sessions.pop(parts[-1], None)
            if session is not None:
                refreshes.pop(session["refresh"], None)
        self.reply(200, {})


def main():
    port = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("ACCOUNT_SERVER_PORT", "8765"))
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("account stand-in listening on http://127.0.0.1:%d" % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
