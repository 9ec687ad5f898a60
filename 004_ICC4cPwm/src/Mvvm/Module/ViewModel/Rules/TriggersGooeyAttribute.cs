using System;

namespace ICC_4c_Pwm.Mvvm.Module.ViewModel.Rules
{
    /// <summary>
    /// Marks a view-model property whose change is sent on to the device.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TriggersGooeyAttribute : Attribute
    {
    }
}
