#!/bin/sh
# The printer's stand-in: a CUPS queue, PDF, that prints to PDF files in $HOME/PDF.
running() { LC_ALL=C lpstat -r 2>/dev/null | grep -q 'scheduler is running'; }
running || cupsd
for i in $(seq 30); do running && break; sleep 1; done
running || { echo "cupsd did not start" >&2; exit 1; }
lpstat -p 2>/dev/null | grep -q '^printer' || { lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E && lpadmin -d PDF; }
