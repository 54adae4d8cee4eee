/*
 * Loads .NET assemblies embedded as resources in the running assembly and keeps them by full name
 * for later lookup. Load first tries to load the resource bytes in memory. If that throws, it
 * writes the bytes to the temp folder, reusing an existing file whose SHA-1 hash matches, and
 * loads from that file instead. Get returns a loaded assembly, or null if none is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

public class EmbeddedAssembly {
    /// <summary>
    /// Created by the first Load; Get returns null until then.
    /// </summary>
    static Dictionary<string, Assembly> dic;

    public static void Load(string embeddedResource, string fileName) {
        if (dic == null)
            dic = new Dictionary<string, Assembly>();

        byte[] ba = null;
        Assembly asm = null;
        Assembly curAsm = Assembly.GetExecutingAssembly();

        using (var stm = curAsm.GetManifestResourceStream(embeddedResource)) {
            // A missing resource name throws instead of returning.
            if (stm == null)
                throw new Exception(embeddedResource + " is not found in Embedded Resources.");

            ba = new byte[(int)stm.Length];
            stm.Read(ba, 0, (int)stm.Length);
            try {
                asm = Assembly.Load(ba);
                // A second load of the same assembly replaces the first entry.
                dic[asm.FullName] = asm;
                return;
            }
            catch {
                // The hash only decides whether the temp file already holds these exact bytes, so
                // the file is rewritten only when it is missing or different.
                using (var sha1 = new SHA1CryptoServiceProvider()) {
                    var currentAssemblyHash = BitConverter.ToString(sha1.ComputeHash(ba)).Replace("-", string.Empty);
                    var tempAssemblyPath = Path.GetTempPath() + fileName;
                    bool fileIsCurrent = false;

                    if (File.Exists(tempAssemblyPath)) {
                        byte[] bb = File.ReadAllBytes(tempAssemblyPath);
                        string fileHash = BitConverter.ToString(sha1.ComputeHash(bb)).Replace("-", string.Empty);

                        if (fileHash == currentAssemblyHash)
                            fileIsCurrent = true;
                        else
                            fileIsCurrent = false;
                    }
                    else
                        fileIsCurrent = false;

                    if (!fileIsCurrent)
                        File.WriteAllBytes(tempAssemblyPath, ba);

                    asm = Assembly.LoadFile(tempAssemblyPath);
                    dic[asm.FullName] = asm;
                }
            }
        }
    }

    public static Assembly Get(string assemblyFullName) {
        if (dic == null || dic.Count == 0) return null;
        return dic.ContainsKey(assemblyFullName) ? dic[assemblyFullName] : null;
    }
}
