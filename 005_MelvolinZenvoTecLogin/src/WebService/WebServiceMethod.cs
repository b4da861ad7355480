/*
 * Calls a SOAP web service without a prebuilt proxy. InvokeWebService downloads the service's
 * WSDL, generates proxy source from it and compiles that source into an in-memory assembly.
 * getResult then finds the proxy class by name and invokes a method on a fresh instance through
 * reflection. InvokeWebService must succeed before getResult can return anything; until then
 * getResult returns null.
 */
using System;
using System.Net;
using System.IO;
using System.Web.Services.Description;
using System.CodeDom.Compiler;
using System.CodeDom;
using Microsoft.CSharp;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace WebService
{
    public class WebServiceMethod
    {
        private CompilerResults m_compileResult;
        private string m_url = "";
        private string m_NameSpace = "";
        private string m_ClassName = "";

        public WebServiceMethod(string url, string NameSpace, string ClassName)
        {
            this.m_url = url;
            this.m_NameSpace = NameSpace;
            this.m_ClassName = ClassName;
        }

        /// <summary>
        /// Returns false on any exception, such as a network or WSDL parsing failure, or on compile
        /// errors. A failed call leaves any earlier compiled assembly in place, because
        /// m_compileResult is assigned only on success. ReferenceArgs may be null.
        /// </summary>
        public bool InvokeWebService(string[] ReferenceArgs)
        {
            try
            {
                WebClient client = new WebClient();
                Stream wsdl = client.OpenRead(m_url + "?WSDL");
                ServiceDescription service = ServiceDescription.Read(wsdl);
                ServiceDescriptionImporter schemaImporter = new ServiceDescriptionImporter();
                schemaImporter.AddServiceDescription(service, "", "");
                CodeNamespace codeNamespace = new CodeNamespace(m_NameSpace);
                CodeCompileUnit compileUnit = new CodeCompileUnit();
                compileUnit.Namespaces.Add(codeNamespace);
                schemaImporter.Import(codeNamespace, compileUnit);
                CSharpCodeProvider codeProvider = new CSharpCodeProvider();
                CompilerParameters parameters = new CompilerParameters();
                parameters.GenerateExecutable = false;
                parameters.GenerateInMemory = true;
                if (ReferenceArgs != null) parameters.ReferencedAssemblies.AddRange(ReferenceArgs);
                CompilerResults compileResult = codeProvider.CompileAssemblyFromDom(parameters, compileUnit);
                if (compileResult.Errors.HasErrors)
                {
                    return false;
                }
                m_compileResult = compileResult;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public object getResult(string MethodName, object[] MethodArgs)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                if (m_compileResult == null)
                {
                    return null;
                }

                Assembly assembly = m_compileResult.CompiledAssembly;
                // With namespace WS and class Svc this looks up WS.Svc. The lookup ignores case
                // and throws when the type is absent.
                Type type = assembly.GetType(m_NameSpace + "." + m_ClassName, true, true);
                // A new proxy instance is created for each call, so nothing carries over between
                // calls.
                object objPPage = Activator.CreateInstance(type);
                sb.AppendLine(m_NameSpace + "." + m_ClassName);
                // The builder records which class and method were reached, so the message box
                // shows how far the call got. An unknown method name leaves methodInfo null, and
                // the call ends in that same handler.
                MethodInfo methodInfo = type.GetMethod(MethodName);
                sb.AppendLine(MethodName);
                return methodInfo.Invoke(objPPage, MethodArgs);
            }
            catch (Exception ex)
            {
                MessageBox.Show(sb.ToString() + ex.Message);
                return null;
            }
        }
    }
}
