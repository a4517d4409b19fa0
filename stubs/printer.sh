#!/bin/sh
# Stand-in for the printer: CUPS with Debian's cups-pdf queue as the default printer; a printed
# document lands as a PDF in ~/PDF.
set -e
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r | grep -q "is running" && break; sleep 1; done
lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_noopt.ppd
lpadmin -d PDF
