using System;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    /// <summary>
    /// Marks a view executor that gets a new instance per resolve, under the interface RegisterAs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransientAttribute : Attribute
    {
        public Type RegisterAs { get; set; }
    }
}
