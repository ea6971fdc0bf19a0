#!/bin/sh
# The printer's stand-in: a CUPS queue, PDF, that prints to PDF files in $HOME/PDF.
pgrep -x cupsd >/dev/null || cupsd
until lpstat -r >/dev/null 2>&1; do sleep 1; done
lpstat -p 2>/dev/null | grep -q '^printer' || { lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E && lpadmin -d PDF; }
