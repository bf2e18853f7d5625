// Stand-in for the Google Analytics v4 plugin (headless): each hit is one "[analytics] ..." line on standard error.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogEvent(EventHitBuilder builder)
    {
        LogEvent(builder.category, builder.action, builder.label, builder.value);
    }

    /// <summary>
    /// The plugin sends this as a hit to Google Analytics; here nothing leaves the process.
    /// </summary>
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.Error.WriteLine("[analytics] event category=\"{0}\" action=\"{1}\" label=\"{2}\" value={3}", eventCategory, eventAction, eventLabel, value);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Console.Error.WriteLine("[analytics] timing category=\"{0}\" interval={1} name=\"{2}\" label=\"{3}\"", timingCategory, timingInterval, timingName, timingLabel);
    }

    public void LogScreen(string title)
    {
        Console.Error.WriteLine("[analytics] screen \"{0}\"", title);
    }
}

public class EventHitBuilder
{
    internal string category, action, label;
    internal long value;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
}
