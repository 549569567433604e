#!/bin/sh
# Stand-in for the server installer that ships beside the manager on Windows. Run in Python/, it
# installs the server's requirements (a CPU build of torch) through the Python stand-in beside it.
./python.exe -m pip install Flask==2.2.2 torch==1.12.1 Werkzeug==2.2.2
