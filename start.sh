#!/usr/bin/env bash
# Starts AutoTest: builds if needed, lays out the working folder run/ from data/ (once; learner
# files stay there between runs), lays the release date on the shipped archives, as the installer
# of that release would, and runs the program there under the display (Xvfb where there is none).
set -e
top=$(cd "$(dirname "$0")" && pwd)
dotnet build "$top/src" -nologo -v q
mkdir -p "$top/run"
[ -f "$top/run/QuestionBank.xml" ] || cp -r "$top/data/." "$top/run/"
cd "$top/run"
for f in "VoiceOver/aa00001.bin" "Video/HPT Intro.bin"; do
	if [ -f "$f" ]; then touch -d "2006-11-06 00:00:00" "$f"; fi
done
if [ -n "$DISPLAY" ]; then
	exec mono "$top/src/bin/Debug/net48/AutoTest.exe"
else
	exec xvfb-run -a -s "-screen 0 1024x768x24" mono "$top/src/bin/Debug/net48/AutoTest.exe"
fi
