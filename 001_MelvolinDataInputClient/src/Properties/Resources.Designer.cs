namespace Melvolin.DataInput.Client.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melvolin.DataInput.Client.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Error {
            get {
                object obj = ResourceManager.GetObject("Error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string HelpText {
            get {
                return ResourceManager.GetString("HelpText", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Warn {
            get {
                object obj = ResourceManager.GetObject("Warn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string V {
            get {
                return ResourceManager.GetString("V", resourceCulture);
            }
        }

        internal static string T {
            get {
                return ResourceManager.GetString("T", resourceCulture);
            }
        }

        internal static string SM {
            get {
                return ResourceManager.GetString("SM", resourceCulture);
            }
        }

        internal static string QC {
            get {
                return ResourceManager.GetString("QC", resourceCulture);
            }
        }

        internal static string E {
            get {
                return ResourceManager.GetString("E", resourceCulture);
            }
        }

        internal static string CQC {
            get {
                return ResourceManager.GetString("CQC", resourceCulture);
            }
        }

        internal static string CM {
            get {
                return ResourceManager.GetString("CM", resourceCulture);
            }
        }

        internal static string C {
            get {
                return ResourceManager.GetString("C", resourceCulture);
            }
        }
    }
}
