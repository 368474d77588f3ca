using System;
using System.Collections.Generic;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The settings pages (Import and Analyze, Web Import) keep the user's options in the user profile's preferences:
    // a change of the simultaneous imports tells the pages showing it, once.
    public class UserProfileTests
    {
        /// <summary>
        /// UserProfile is reached by name through reflection from the assembly holding BaseForm;
        /// Instance is one shared object.
        /// </summary>
        static readonly Type Profile = typeof(BriveTor.ASM.BaseForm).Assembly.GetType("BriveTor.ASM.Profiles.UserProfile");
        static readonly object Instance = Profile.GetProperty("Instance").GetValue(null);

        static void Set(string name, object value) { Profile.GetProperty(name).SetValue(Instance, value); }

        [Fact]
        public void AChangeOfTheSimultaneousImportsIsToldOnce()
        {
            List<object> told = new List<object>();
            // AddEventHandler throws unless the delegate has exactly the event's type.
            Action<object, object> handler = (sender, value) => told.Add(value);
            Profile.GetEvent("TMThreadCountChanged").AddEventHandler(Instance, handler);
            try
            {
                Set("TMThreadCount", 5);
                // Setting the same value again must not raise the event a second time.
                Set("TMThreadCount", 5);
            }
            finally
            {
                // The profile is shared, so the handler is removed even when a set throws.
                Profile.GetEvent("TMThreadCountChanged").RemoveEventHandler(Instance, handler);
            }

            Assert.Equal(new object[] { 5 }, told);
        }
    }
}
