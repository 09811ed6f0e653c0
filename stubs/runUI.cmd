@echo off
rem Stand-in for AdbHelp's JavaFX UI (AdbHelp itself, the host program, is not available here).
rem Waits a moment, as the real UI does, then prints the line the UI logs when its window shows,
rem which MainWindow.checkProgress waits for.
ping -n 3 127.0.0.1 >nul
echo [JavaFX Application Thread] INFO AdbHelp - primaryStage.show
