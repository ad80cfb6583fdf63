#!/usr/bin/python3
# Stand-in for the update mirror (an FTP server this machine lacks), written for this project:
# serves a folder built by build.sh over FTP on 127.0.0.1, user hoftp, password hoftp.
# Usage: /usr/bin/python3 serve.py <folder> [port]   (port 2121 by default)
import sys

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class MirrorHandler(FTPHandler):
    def ftp_SIZE(self, path):
        # The updater asks for file sizes without switching to binary mode first.
        current_type, self._current_type = self._current_type, "i"
        try:
            return super().ftp_SIZE(path)
        finally:
            self._current_type = current_type


def main():
    folder = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 2121
    authorizer = DummyAuthorizer()
    authorizer.add_user("hoftp", "hoftp", folder, perm="elr")
    MirrorHandler.authorizer = authorizer
    FTPServer(("127.0.0.1", port), MirrorHandler).serve_forever()


if __name__ == "__main__":
    main()
