/*
 * Saves the game configuration each time the application loses focus.
 */
using System;
using System.Windows;
using WelsaLia.Engine;

namespace WelsaLia
{
    public sealed partial class App:Application
    {
        void Application_Deactivated(object sender, EventArgs e)
        {
            CurrentGame.SaveCfg();
        }
    }
}
