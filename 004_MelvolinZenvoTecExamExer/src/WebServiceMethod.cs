/*
 * Calls a SOAP web service through a proxy built at run time. InvokeWebService fetches the
 * service's WSDL, generates a C# proxy class in the given namespace and compiles it into an
 * in-memory assembly. GetResult then creates the named class from that assembly and invokes a
 * method by name through reflection. InvokeWebService must succeed before GetResult, which
 * otherwise returns null. Failures show up as a false or null return, with exception messages kept
 * in LastErr.
 */
using System;
using System.Net;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.IO;
using System.Reflection;
using System.Web.Services.Description;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class WebServiceMethod
    {
        /// <summary>
        /// Holds the compiled proxy assembly; it stays null until a compile succeeds.
        /// </summary>
        private CompilerResults m_compileResult = null;
        private string m_url = "";
        private string m_NameSpace = "";
        private string m_ClassName = "";

        public string LastErr = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="url">访问WebService的URL</param>
        /// <param name="NameSpace">命名空间</param>
        /// <param name="ClassName">类名</param>
        public WebServiceMethod(string url,string NameSpace,string ClassName)
        {
            m_url = url;
            m_NameSpace = NameSpace;
            m_ClassName = ClassName;
        }
        /// <summary>
        /// 调用WebService
        /// </summary>
        public bool InvokeWebService(string[] ReferenceArgs)
        {
            try
            {
                WebClient client = new WebClient();

                // The service description is requested by appending ?WSDL to the service URL.
                string URI = m_url + "?WSDL";

                Stream stream = client.OpenRead(URI);

                ServiceDescription servicedescription = ServiceDescription.Read(stream);

                ServiceDescriptionImporter adapter = new ServiceDescriptionImporter();

                adapter.AddServiceDescription(servicedescription, "", "");

                CodeNamespace camespace = new CodeNamespace(m_NameSpace);

                CodeCompileUnit CCU = new CodeCompileUnit();
                CCU.Namespaces.Add(camespace);
                adapter.Import(camespace, CCU);
                CSharpCodeProvider icc = new CSharpCodeProvider();
                CompilerParameters comPara = new CompilerParameters();
                comPara.GenerateExecutable = false;
                comPara.GenerateInMemory = true;
                // Extra assemblies the generated proxy code needs to compile; null adds none.
                if (ReferenceArgs != null) comPara.ReferencedAssemblies.AddRange(ReferenceArgs);
                CompilerResults result = icc.CompileAssemblyFromDom(comPara, new CodeCompileUnit[] { CCU });


                // Compile errors return false without setting LastErr, so LastErr may still hold
                // an earlier message.
                if (result.Errors.HasErrors)
                {
                    return false;
                }

                m_compileResult = result;

                return true;
            }
            catch (Exception ex)
            {
                LastErr = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// 调用WebService方法，取得返回值
        /// </summary>
        /// <param name="MethodName">方法名</param>
        /// <param name="MethodArgs">参数列表</param>
        public object GetResult(string MethodName,params object[] MethodArgs) 
        {
            try
            {
                if (m_compileResult == null) return null;

                Assembly assembly = m_compileResult.CompiledAssembly;
                // The type name is the namespace plus the class name, matched ignoring case. With
                // throwOnError true, a missing type throws, and the catch turns that into null
                // with LastErr set.
                Type t = assembly.GetType(m_NameSpace + "." + m_ClassName, true, true);
                object obj = Activator.CreateInstance(t);
                // GetMethod returns null for an unknown name, and the Invoke then throws into the
                // catch. Each call builds a new proxy instance.
                MethodInfo methodentryid = t.GetMethod(MethodName);

                // An exception raised inside the invoked method arrives wrapped in
                // TargetInvocationException, and that wrapper's message is what LastErr receives.
                return methodentryid.Invoke(obj, MethodArgs);
            }
            catch (Exception ex)
            {
                LastErr = ex.Message;
                return null;
            }
        }

    }
}
