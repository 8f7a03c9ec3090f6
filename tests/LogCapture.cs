using System;
using System.Collections.Generic;
using UnityEngine;

static class LogCapture
{
    // The texts logged while the action runs, of the types kept (all when none is given).
    public static List<string> Of(Action action, Predicate<LogType> keep = null)
    {
        List<string> log = new List<string>();
        LogCallback add = (text, stack, type) => { if (keep == null || keep(type)) log.Add(text); };
        Application.logMessageReceived += add;
        try
        {
            action();
        }
        finally
        {
            Application.logMessageReceived -= add;
        }
        return log;
    }
}
