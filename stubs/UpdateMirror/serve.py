#!/usr/bin/python3
# Stand-in for the update mirror (an FTP server this machine lacks), written for this project:
# serves a folder built by build.sh over FTP on 127.0.0.1, user hoftp, password hoftp.
# Usage: /usr/bin/python3 serve.py <folder> [port]   (port 2121 by default)
import os
import sys

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class MirrorFS(AbstractedFS):
    def ftp2fs(self, ftppath):
        # The mirror this replaces runs on Windows, where a name is found whatever its case: the
        # updater asks for HoUpdates\Migration, and the folder is HOUpdates.
        path = self.root
        relative = os.path.relpath(super().ftp2fs(ftppath), self.root)
        for part in [] if relative == "." else relative.split(os.sep):
            if os.path.isdir(path) and part not in os.listdir(path):
                part = next((name for name in os.listdir(path) if name.lower() == part.lower()), part)
            path = os.path.join(path, part)
        return path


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
    MirrorHandler.abstracted_fs = MirrorFS
    FTPServer(("127.0.0.1", port), MirrorHandler).serve_forever()


if __name__ == "__main__":
    main()
