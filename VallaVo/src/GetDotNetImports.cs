/*
 * Reads a .NET assembly's metadata with Mono.Cecil and collects two kinds of names into one set:
 * the assembly references of the main module, and the names of methods that carry P/Invoke info,
 * prefixed with "P/Invoke: ". Each candidate must pass Utilities.IsLikelyHumanReadable before it
 * is added. Any failure prints a console message and returns an empty set, so a caller cannot tell
 * an unreadable file from one with no imports.
 */
using Mono.Cecil;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VallaVo
{
    internal static class GetDotNetImports
    {
        /// <summary>
        /// Extracts imports from a .NET assembly by analyzing its metadata.
        /// </summary>
        /// <param name="assemblyPath">The path to the .NET assembly.</param>
        /// <returns>A set of imported assembly names and method/type names.</returns>
        internal static HashSet<string> GetImports(string assemblyPath)
        {
            try
            {
                DefaultAssemblyResolver resolver = new DefaultAssemblyResolver();
                // Adding the assembly's own folder lets the resolver find sibling dependencies if
                // Cecil needs to resolve them while reading.
                resolver.AddSearchDirectory(Path.GetDirectoryName(assemblyPath));
                ReaderParameters readerParameters = new ReaderParameters { AssemblyResolver = resolver };

                // The using block disposes the definition and releases the file once the set has
                // been built and returned.
                using (AssemblyDefinition assemblyDef = AssemblyDefinition.ReadAssembly(assemblyPath, readerParameters))
                {
                    ModuleDefinition mainModule = assemblyDef.MainModule;
                    HashSet<string> imports = new HashSet<string>();

                    // Referenced Assemblies
                    foreach (AssemblyNameReference assembly in mainModule.AssemblyReferences)
                    {
                        string assemblyName = assembly.Name;
                        if (Utilities.IsLikelyHumanReadable(assemblyName))
                        {
                            imports.Add(assemblyName);
                        }
                    }

                    // P/Invoke Methods
                    foreach (TypeDefinition type in mainModule.GetTypes())
                    {
                        // GetTypes also yields nested types, so P/Invoke methods declared inside
                        // nested classes are found as well.
                        foreach (MethodDefinition method in type.Methods.Where(m => m.HasPInvokeInfo))
                        {
                            // Only the managed method name is recorded, not the DLL or entry
                            // point. Two types that declare a P/Invoke method with the same name
                            // produce a single entry, because the set holds each string once.
                            string methodName = "P/Invoke: " + method.Name;
                            if (Utilities.IsLikelyHumanReadable(methodName))
                            {
                                imports.Add(methodName);
                            }
                        }
                    }
                    return imports;
                }
            }
            catch (BadImageFormatException) { Console.WriteLine("File is not a valid .NET assembly."); return new HashSet<string>();}
            catch (FileNotFoundException ex) { Console.WriteLine("File not found: " + ex.Message); return new HashSet<string>();}
            catch (Exception ex) { Console.WriteLine("Error: " + ex.Message); return new HashSet<string>();}
        }
    }
}
