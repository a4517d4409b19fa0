#!/bin/sh
# Stand-in for the printer: CUPS with Debian's cups-pdf queue as the default printer; a printed
# document lands as a PDF in ~/PDF.
pgrep -x cupsd >/dev/null || cupsd
lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_noopt.ppd
lpadmin -d PDF
