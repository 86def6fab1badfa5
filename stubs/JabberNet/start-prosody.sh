#!/bin/bash
# Starts Debian's prosody with prosody.cfg.lua beside this script, on 127.0.0.1:5222, for chat.
# Usage: start-prosody.sh [RUN_DIR]  (default /tmp/brameRo-prosody; data, pid and log go there).
# If 5222 already answers, nothing is started and no RUN_DIR/prosody.pid is written; otherwise
# stop it with: kill $(cat RUN_DIR/prosody.pid)
set -e
# One start at a time (the lock is held until this script ends), so only one server takes the port.
exec 9>/tmp/brameRo-prosody.lock && flock 9
listening() { (exec 3<>/dev/tcp/127.0.0.1/5222) 2>/dev/null; }
if listening; then
    echo "127.0.0.1:5222 already answers; using that server" >&2
    exit 0
fi
mkdir -p "${1:-/tmp/brameRo-prosody}/data"
export PROSODY_RUN_DIR=$(cd "${1:-/tmp/brameRo-prosody}" && pwd)
prosody --config "$(cd "$(dirname "$0")" && pwd)/prosody.cfg.lua" -D 9>&-
for i in $(seq 1 50); do
    if listening && [ -s "$PROSODY_RUN_DIR/prosody.pid" ]; then exit 0; fi
    sleep 0.2
done
echo "prosody did not start; see $PROSODY_RUN_DIR/prosody.log" >&2
exit 1
