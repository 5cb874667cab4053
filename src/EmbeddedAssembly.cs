using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;

/// <summary>
/// Keeps every assembly loaded from an embedded resource, keyed by its full name, so an assembly
/// resolve handler can hand back the copy already loaded.
/// </summary>
public static class EmbeddedAssembly
{
    static Dictionary<string, Assembly> dic = null;

    /// <summary>
    /// Load Embedded .dll file. It works with .exe files too.
    /// </summary>
    /// <param name="embeddedResource">Assembly Embedded in the Application (the .dll file added as Embedded Resource)</param>
    /// <param name="fileName">file name</param>
    public static void Load(string embeddedResource, string fileName)
    {
        // Created on first use, so Get returns null until Load has been called at least once.
        if (dic == null)
            dic = new Dictionary<string, Assembly>();
        byte[] bytes = null;
        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResource))
        {
            if (stream == null)
            {
                throw new Exception(embeddedResource + " is not found in Embedded Resources.");
            }
            // The cast to int limits a resource to 2 GB; the whole stream is read in one call.
            bytes = new byte[(int)stream.Length];
            stream.Read(bytes, 0, (int)stream.Length);
            try
            {
                // Loading from memory is tried first; if it throws, the bytes are written to the
                // temp folder and loaded from there.
                Assembly asm = Assembly.Load(bytes);
                // Add throws if the same full name is loaded twice, so each resource should be
                // loaded only once.
                dic.Add(asm.FullName, asm);
                return;
            }
            catch
            {
            }
        }
        // Cannot Load from memory, load from a file in the temporary folder.
        bool ok = false;
        string asmPath;
        // The SHA1 hash only tells whether the temp copy already matches the embedded bytes, so an
        // identical file is not rewritten.
        using (SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider())
        {
            string asmString = BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", string.Empty);
            // Only the file name is used, so two resources loaded with the same fileName share one
            // temp file.
            asmPath = Path.GetTempPath() + fileName;
            if (File.Exists(asmPath))
            {
                byte[] file = File.ReadAllBytes(asmPath);
                string fileString = BitConverter.ToString(sha.ComputeHash(file)).Replace("-", string.Empty);
                if (asmString == fileString)
                {
                    ok = true;
                }
                else
                {
                    ok = false;
                }
            }
            else
                ok = false;
        }
        // A missing or differing temp file is overwritten with the embedded bytes before it is
        // loaded.
        if (!ok)
        {
            File.WriteAllBytes(asmPath, bytes);
        }
        Assembly asm2 = Assembly.LoadFile(asmPath);
        dic.Add(asm2.FullName, asm2);
    }

    /// <summary>
    /// Gets the embedded Assembly.
    /// </summary>
    /// <param name="assemblyFullName">The assembly full name.</param>
    /// <returns>
    /// Returns the Assembly or null if not found.
    /// </returns>
    public static Assembly Get(string assemblyFullName)
    {
        // Returns null both before any Load and when the name was never added.
        if (dic == null || dic.Count == 0)
        {
            return null;
        }
        if (dic.ContainsKey(assemblyFullName))
        {
            return dic[assemblyFullName];
        }
        return null;
    }
}
