/*
 * Holds the main and error windows, both built by the container when Startup is resolved, and
 * shows one of them modally: Start for normal runs, Error for failures.
 */
namespace TimeTrack.App
{
    public class Startup
    {
        private readonly MainWindow _mainWindow;
        private readonly ErrorWindow _errorWindow;

        public Startup(MainWindow mainWindow, ErrorWindow errorWindow)
        {
            _mainWindow = mainWindow;
            _errorWindow = errorWindow;
        }

        public void Start()
        {
            _mainWindow.ShowDialog();
        }

        public void Error()
        {
            _errorWindow.ShowDialog();
        }
    }
}
