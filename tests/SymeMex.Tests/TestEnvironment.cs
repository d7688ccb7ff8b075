/*
 * Sets up the application as startup would: a new data folder per call under the temp path,
 * platform services registered in the TinyIoC container, a plain synchronization context, settings
 * loaded and an empty logged-in user. It returns the data folder, which is also kept in
 * DataFolder. Parallel test runs are disabled for the assembly because every test shares these
 * singletons, the container, and the machine registry value set here.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using SolvaTix;
using SymeMex.Platform;
using SymeMex.Platform.Windows;
using SymeMex.Platform.WPF;
using TinyIoC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SymeMex.Tests
{
    /// <summary>
    /// Does what App.OnStartup does, with the stand-ins from stubs/Platform, on a new data folder
    /// each time.
    /// </summary>
    public static class TestEnvironment
    {
        public static string DataFolder { get; private set; }

        public static string Init()
        {
            // A GUID-named folder under the temp path keeps each run's files apart.
            string root = Path.Combine(Path.GetTempPath(), "SymeMexTests", Guid.NewGuid().ToString("N"));
            // The Common Documents shell folder is set to the new root before AppData.DataFolder
            // is read further down.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "Common Documents", root);
            TinyIoCContainer.Current.Register<IAppVersion>(new AppVersion());
            TinyIoCContainer.Current.Register<INetwork>(new Stubs.Network());
            TinyIoCContainer.Current.Register<IDevice>(new Device());
            TinyIoCContainer.Current.Register<IBattery>(new Battery());
            TinyIoCContainer.Current.Register<IDispatchOnUIThread>(new Stubs.DispatchOnUIThread());
            // A plain SynchronizationContext sends async continuations to the thread pool, not to
            // a UI thread.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            DataFolder = AppData.DataFolder;
            Directory.CreateDirectory(DataFolder);
            Settings.Instance.Load();
            // A user with an empty name replaces any user left signed in by an earlier test.
            CyveNex.UsersData.Instance.LoggedInUser = new CyveNex.User { Username = string.Empty };
            return DataFolder;
        }
    }
}
