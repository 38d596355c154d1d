#!/usr/bin/env bash
# Starts the lesson server stand-in and the player, with WEB_HOST pointing the game at the server.
# The player reads its commands from standard input: bash start.sh < example-input.txt
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-6963}
dotnet build --nologo -v q -clp:ErrorsOnly
dotnet run --no-build --project stubs/LessonServer -- "$PORT" > /dev/null &
server=$!
trap 'kill $server' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2> /dev/null; do
    sleep 0.2
done
WEB_HOST="http://127.0.0.1:$PORT" dotnet run --no-build --project stubs/Player
