/*
 * A message that carries only the view model type of the page to switch to.
 */
using System;

namespace TimeTrack.App.Services
{
    public class ChangePage
    {
        public Type ViewModelType { get; private set; }

        public ChangePage(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }
    }
}
