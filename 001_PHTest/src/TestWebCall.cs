/*
 * Downloads the web service's WSDL and compiles a SOAP client proxy from it into an in-memory
 * assembly. This happens once, in the static constructor, which also indexes the exported types by
 * full name. IsWebCallAvailable then creates the proxy by reflection, applies
 * PHRegistry.CallTimeout, calls MethodName with a fixed argument, and logs whether a non-empty
 * string came back. If the build fails, webServiceAssembly stays null and the type table stays
 * empty, so every later test fails through the "Service Not Available" exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Reflection;
using System.Windows.Forms;

namespace PHTest
{
	static class TestWebCall
	{
        /// <summary>
        /// Sent unchanged as the only argument of the call. The test does not read the reply; it
        /// only checks that the reply is a non-empty string.
        /// </summary>
        private const string EncXMLToSend = @"1veugdrV1gu+45PlMTdC17tt1P/2zeBzXkSdSXYaa76wFR2jCwVnUac9grIN/wiI60/ipt/xf3ixnusMkJFNWvBrZGZsqJbonhk5X/WI22k0zGLTIIGAGzcdJHnW5n1zYubx7fMuhyUHSpXb1u6Tu0IkDoYK17TZSgmY6N40lTcrCGQy6pgyH8H3CzT27Q0zgaFJEfW+mX8HU2sCBAJVhqus7Q36oz5Q34/geAZeImbHzs8t28PY7XERjiHpcqjg";
        /// <summary>
        /// Must equal the FullName of a generated type. CompileAssembly uses a CodeNamespace with
        /// no name, so the generated types sit in the global namespace and their FullName is the
        /// bare class name.
        /// </summary>
        private const string ServiceName = "PhoneHomeService";
        private const string MethodName = "CheckActive";
        
        private static Assembly webServiceAssembly;

        static List<string> services = new List<string>();
        static Dictionary<string, Type> availableTypes = new Dictionary<string, Type>();

        static TestWebCall()
        {
            // Runs once per process, the first time TestWebCall is used. If the URL string cannot
            // be parsed, new Uri throws outside any try block, and the caller sees a
            // TypeInitializationException.
            webServiceAssembly = BuildAssemblyFromWSDL(new Uri(TestUrl.sPhoneHomeServerURL));
            if (webServiceAssembly != null)
            {
                Type[] types = webServiceAssembly.GetExportedTypes();
                foreach (Type type in types)
                {
                    services.Add(type.FullName);
                    availableTypes.Add(type.FullName, type);
                }
            }
        }

        public static bool IsWebCallAvailable()
        {
            try
            {
                Logger.Log("Starting [Web Call Check] Test");
                
                List<string> methods = EnumerateServiceMethods(ServiceName);
                // An empty method list is only logged. The call below is still attempted.
                if (methods.Count == 0)
                {
                    Logger.Log("[Web Call Check] Test : FAILED To Retrieve Methods");
                }
                
				// No Need to Gather Client Scan For This Test. That Should Never Succeed Unless Testing 
				// Against Production Services
                object[] args = new object[] { EncXMLToSend };

                // The result is cast to string, so a reply of another type throws
                // InvalidCastException, which the catch below logs as a failure.
                string retVal = InvokeMethod<string>(ServiceName, MethodName, args);
                if (!string.IsNullOrEmpty(retVal))
                {
                    Logger.Log("[Web Call Check] Test : PASSED");
                    return true;
                }
                Logger.Log("[Web Call Check] Test : FAILED");
                return false;
            }
            catch (Exception e)
            {
                Logger.Log("[Web Call Check] Test : FAILED Exeption Occured = " + e.Message);
                return false;
            }
        }

		// Get available class method names...
        static List<string> EnumerateServiceMethods(string serviceName)
        {
            List<string> methods = new List<string>();
            // This is where the test fails when the proxy assembly could not be built, because
            // availableTypes is then empty.
            if (!availableTypes.ContainsKey(serviceName))
            {
                throw new Exception("Service Not Available");
            }

            Type type = availableTypes[serviceName];

            MethodInfo[] methodArray = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
            foreach (MethodInfo method in methodArray)
            {
                methods.Add(method.Name);
            }
            return methods;
        }

        // Invoke the class method with the arguments...
        static T InvokeMethod<T>(string serviceName, string methodName, params object[] args)
        {
            object service = null;
            Type serviceType = null;

            try
            {
                // CreateInstance returns null when no type has that name. GetType then throws a
                // NullReferenceException, which is re-thrown here with a message added.
                service = webServiceAssembly.CreateInstance(serviceName);
                serviceType = service.GetType();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message + @" Creation of webServiceAssembly Failed");
            }
            // Attempt to handle Failed Request Bug in .Net with Parallel Requests....
            ServicePoint sp = ServicePointManager.FindServicePoint(new Uri(TestUrl.sPhoneHomeServerURL));
            // With Expect100Continue off, a POST sends its body at once instead of first waiting
            // for a 100-Continue reply from the server.
            if (sp.Expect100Continue) sp.Expect100Continue = false;
            // The generated proxy is a SoapHttpClientProtocol; the call waits up to the saved
            // Web Service Call Timeout.
            ((WebClientProtocol)service).Timeout = PHRegistry.CallTimeout;
            
            // An exception thrown inside the proxy call arrives wrapped in a
            // TargetInvocationException, so the message logged by IsWebCallAvailable is the
            // wrapper's message, not the SOAP fault.
            return (T)serviceType.InvokeMember(methodName, BindingFlags.InvokeMethod, null, service, args);
        }

        // BuildAssemblyFromWSDL: Returns the assembly compliled from the WSDL (Web Service Description Language)...
        static Assembly BuildAssemblyFromWSDL(Uri webServiceUri)
        {
            Assembly assembly;
            try
            {
                if (string.IsNullOrEmpty(webServiceUri.ToString()))
                {
                    throw new Exception(@"Web Service Not Found");
                }

                // ?wsdl is added to the service URL to ask for its description. If that fails, the
                // importer is null, and Import inside CompileAssembly throws, so the result is
                // null.
                ServiceDescriptionImporter serviceDescriptionImporter = BuildServiceDescriptionImporter(webServiceUri.ToString() + @"?wsdl");
                assembly = CompileAssembly(serviceDescriptionImporter);
                
            }
            catch (Exception)
            {
                assembly = null;
            }
            return assembly;
        }

        // BuildServiceDescriptionImporter: Returns the service description importer...
        static ServiceDescriptionImporter BuildServiceDescriptionImporter(string wsdlUrl)
        {
            ServiceDescriptionImporter serviceDescriptionImporter;
            try
            {
                WebClient client = new WebClient();
                Stream stream = client.OpenRead(wsdlUrl);
                ServiceDescription serviceDescription = ServiceDescription.Read(stream);
                stream.Close();
                client.Dispose();
                serviceDescriptionImporter = new ServiceDescriptionImporter();
                // Soap with the Client style generates proxy classes that derive from
                // SoapHttpClientProtocol. GenerateProperties puts properties rather than public
                // fields on the data types.
                serviceDescriptionImporter.ProtocolName = @"Soap";
                serviceDescriptionImporter.AddServiceDescription(serviceDescription, null, null);
                serviceDescriptionImporter.Style = ServiceDescriptionImportStyle.Client;
                serviceDescriptionImporter.CodeGenerationOptions = CodeGenerationOptions.GenerateProperties;
            }
            catch (Exception)
            {
                serviceDescriptionImporter = null;
            }
            return serviceDescriptionImporter;
        }

        // CompileAssembly: Returns an assembly compiled from the service description importer...
        static Assembly CompileAssembly(ServiceDescriptionImporter descriptionImporter)
        {
            Assembly assembly;
            CodeNamespace codeNamespace;
            CodeCompileUnit compileUnit;
            ServiceDescriptionImportWarnings importWarnings;
            CodeDomProvider provider;
            string[] assemblyReferences;
            CompilerParameters compilerParameters;
            CompilerResults results;

            try
            {
                codeNamespace = new CodeNamespace();
                compileUnit = new CodeCompileUnit();
                compileUnit.Namespaces.Add(codeNamespace);
                importWarnings = descriptionImporter.Import(codeNamespace, compileUnit);

                // Import returns a flags value. Any warning at all is treated as invalid WSDL.
                if (importWarnings == 0)
                {
                    provider = CodeDomProvider.CreateProvider("CSharp");
                    // The generated proxy code uses types from System.Web.Services and
                    // System.Xml.Serialization, so both assemblies are referenced.
                    assemblyReferences = new string[] { "System.Web.Services.dll", "System.Xml.dll" };
                    compilerParameters = new CompilerParameters(assemblyReferences);
                    results = provider.CompileAssemblyFromDom(compilerParameters, compileUnit);

                    // The Errors collection holds compiler warnings as well as errors, so even a
                    // warning discards the assembly.
                    foreach (CompilerError error in results.Errors)
                    {
                        throw new Exception(@"Compilation Error Creating Assembly");
                    }

                    assembly = results.CompiledAssembly;
                }
                else
                {
                    throw new Exception(@"Invalid WSDL");
                }
            }
            catch (Exception)
            {
                assembly = null;
            }
            return assembly;
        }
	}
}
