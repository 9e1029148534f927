#!/usr/bin/env bash
# Starts the kiosk on stand-ins: two socat pty pairs for the board and the scanner, the board
# stand-in (HmiBoard) on the board's end, and the program in 004_LockerTools on the other ends.
# While it runs, in another shell (DIR is the first argument, /tmp/locker by default):
#   echo 'card 1A0000FF' > DIR/board-in     a card swiped at the board
#   printf 'SN0001\r' > DIR/scanner         a code read by the scanner
set -euo pipefail
cd "$(dirname "$0")/.."
dir=${1:-/tmp/locker}
mkdir -p "$dir"
dotnet build LockerTools.sln -v q -nologo

pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
socat pty,raw,echo=0,link="$dir/hmi" pty,raw,echo=0,link="$dir/board" & pids+=($!)
socat pty,raw,echo=0,link="$dir/scan" pty,raw,echo=0,link="$dir/scanner" & pids+=($!)
while [ ! -e "$dir/board" ] || [ ! -e "$dir/scanner" ]; do sleep 0.1; done

# The FIFO is held open here too, so the board stand-in's input never ends between writes.
rm -f "$dir/board-in"
mkfifo "$dir/board-in"
exec 3<>"$dir/board-in"
dotnet stubs/HmiBoard/bin/Debug/net10.0/HmiBoard.dll "$dir/board" "${DOOR_SECONDS:-10}" <&3 & pids+=($!)

cd 004_LockerTools
dotnet bin/Debug/net10.0/Locker.Tools.dll -s "$dir/hmi" -r "$dir/scan"
