/*
 * Finds an SDK installation folder and hooks an assembly resolver that loads assemblies whose
 * names contain "lantedor" from that folder. StartLoad must run before those assemblies are first
 * needed. It fills the shared static SdkLocation from the GSC_SDK environment variable, or else
 * from the highest parsable version subkey in the registry. It then checks that the folder exists
 * and only afterwards subscribes OnAssemblyResolve to AppDomain.AssemblyResolve. The resolver
 * reads SdkLocation on every request and returns null for anything it does not handle.
 */
using System.Reflection;
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace MilestoneSDKWapper
{
    public static class MilestoneSDKLoader
    {
        /// <summary>
        /// This method attach the resolver of the plugin.
        /// This methods load the assembly and try to parse the SDK installation folder to find Lantedor assembly requested 
        /// in the project.
        /// </summary>
        public static void StartLoad()
        {
            // SdkLocation must be set before the handler is attached, because OnAssemblyResolve
            // reads it. If GetSdkLocation or the check below throws, the handler is never
            // attached.
            SdkLocation = GetSdkLocation();
            ValidateAndTraceSdkLocation(SdkLocation);
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        private static string GetLatestSdkLocationFromRegistery()
        {
            var folder = string.Empty;
            // The 64-bit registry view is tried first; the Wow6432Node key is read only when the
            // first key is absent or yields no usable version.
            List<string> keys = new List<string> { InstallationRegistryKey, InstallationRegistryKeyX32Bit };
            foreach (var rKey in keys)
            {
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(rKey))
                {
                    if (key == null)
                        continue;
                    // Subkey names are compared as Version values, not as strings. For example,
                    // "5.10" and "5.9" parse to 5.10 and 5.9, and the descending sort picks 5.10,
                    // whereas string order would pick "5.9". A name such as "5" fails
                    // Version.TryParse and is dropped.
                    var lastVersion =
                        key.GetSubKeyNames()
                            .Select(s =>
                            {
                                Version gscVersion;
                                if (Version.TryParse(s, out gscVersion))
                                {
                                    using (var keyData = key.OpenSubKey(s))
                                    {
                                        if (keyData == null)
                                            return null;

                                        // "Installation Path" is preferred. "InstallDir" is tried
                                        // when that value is missing, blank or not an existing
                                        // folder. If both fail, the version is dropped, so an
                                        // older version with a valid folder can still win.
                                        var installationFolder = keyData.GetValue(SdkInstallPathName)?.ToString();

                                        if (string.IsNullOrWhiteSpace(installationFolder) ||
                                            !System.IO.Directory.Exists(installationFolder))
                                        {
                                            // try the SC install dir
                                            installationFolder = keyData.GetValue(SCInstallPathName)?.ToString();
                                            if (string.IsNullOrWhiteSpace(installationFolder) ||
                                                !System.IO.Directory.Exists(installationFolder))
                                                return null;
                                        }
                                        return new { Version = gscVersion, InstallationPath = installationFolder };
                                    }
                                }
                                else
                                {
                                    return null;
                                }
                            })
                            .Where(v => v != null)
                            .OrderByDescending(v => v?.Version)
                            .FirstOrDefault();
                    // A key with no usable version moves on to the next key. The break below stops
                    // at the first key that yields one, so a newer version under the 32-bit key is
                    // never compared against a 64-bit result.
                    if (lastVersion == null)
                        continue;
                    folder = lastVersion.InstallationPath;
                    break;
                }
            }

            // Empty when neither key gives a folder; GetSdkLocation turns that into an exception.
            return folder;
        }

        private static string SdkLocation = string.Empty;

        /// <summary>
        /// Returns the SDK binaries location
        /// </summary>
        private static string GetSdkLocation()
        {
            // Try to get from the environmental variable first
            var env = Environment.GetEnvironmentVariable(SdkEnvironmentalVariable);
            // Any value of the variable, even an empty one, is returned as it is and the registry
            // is not consulted. ValidateAndTraceSdkLocation then rejects it if it is empty or not
            // a folder.
            if (env != null)
                return env;

            // Now try to get it from the registry
            var loc = GetLatestSdkLocationFromRegistery();
            if (string.IsNullOrWhiteSpace(loc))
            {
                // None - thats an error
                throw new ApplicationException(
                    "Could not locate Security Center installation folder.");
            }
            return loc;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly result = null;

            var name = new AssemblyName(args.Name);

            //since we're resolving unknown assemblies, let's only try to find those that has the correct namespace in its name
            if (string.IsNullOrEmpty(SdkLocation) || name.Name.ToLower().EndsWith(".resources") || name.Name.ToLower().EndsWith(".xmlserializers") || name.Name.ToLower().Contains("lantedor") == false)
                return null;

            // Only the simple name is used, so the file must sit directly in the SDK folder as
            // Name.dll; the requested version, culture and key token play no part.
            var path = System.IO.Path.Combine(SdkLocation, name.Name + ".dll");
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    result = System.IO.File.Exists(path) ? Assembly.LoadFrom(path) : null;

                    if (result == null)
                    {
                        Console.WriteLine(
                            $"The assembly resolver was unable to locate the specified assembly: {path} in the location: {SdkLocation}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Load failures are logged and reported as null, so no exception escapes the
                // resolve event.
                Console.WriteLine($"The assembly resolver was unable to load the assembly: {path} ({ex.Message})");
                result = null;
            }
            return result;
        }

        private static void ValidateAndTraceSdkLocation(string sdkLocation)
        {
            // Separate messages tell an empty location apart from a path that does not exist on
            // disk.
            if (string.IsNullOrEmpty(sdkLocation))
            {
                throw new System.IO.DirectoryNotFoundException(
                    "An Error Occured. The Sdk location found is empty. Ensure the Milestone SDK is installed.");
            }
            if (!System.IO.Directory.Exists(sdkLocation))
            {
                throw new System.IO.DirectoryNotFoundException(
                    "An Error Occured. The Sdk folder on the computer does not exist.  Ensure the Milestone SDK is installed.");
            }
        }

        /// <summary>
        /// Both keys are opened under HKEY_LOCAL_MACHINE, and each subkey beneath them is expected
        /// to be named by a version.
        /// </summary>
        private const string InstallationRegistryKey = @"SOFTWARE\Lantedor\Security Center\";
        private const string InstallationRegistryKeyX32Bit = @"SOFTWARE\Wow6432Node\Lantedor\Security Center\";
        private const string SCInstallPathName = "InstallDir";
        /// <summary>
        /// When this environment variable is set, it overrides any registry lookup.
        /// </summary>
        private const string SdkEnvironmentalVariable = "GSC_SDK";
        private const string SdkInstallPathName = "Installation Path";
    }
}
