using System;
using Stylet;

namespace Plugin.Progress
{
    public class ProgressWindowViewModel : Screen
    {
    }
}
