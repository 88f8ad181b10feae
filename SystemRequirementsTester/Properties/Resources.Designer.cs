#pragma warning disable 1591

namespace SystemRequirementsTester.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.7.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class Resources {
        
        private static global::System.Resources.ResourceManager _resourceManager;

        private static object _internalSyncObject;

        private static global::System.Globalization.CultureInfo _resourceCulture;

        /// <summary>
        ///   Initializes a new instance of the <see cref="Resources"/> class.
        ///   This is required for reflection based access.
        /// </summary>
        public Resources() {
        }

        /// <summary>
        ///   Gets an object which can be used to synchronize access to the
        ///   class' static members.
        /// </summary>
        public static object InternalSyncObject {
            get {
                if (object.ReferenceEquals(_internalSyncObject, null)) {
                    object objNew = new object();
                    global::System.Threading.Interlocked.CompareExchange(
                        ref _internalSyncObject, objNew, null);
                }
                return _internalSyncObject;
            }
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("SystemRequirementsTester.Properties.Resources", typeof(Resources).Assembly));
                        }
                    }
                    finally {
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        public static string cancel {
            get {
                return ResourceManager.GetString("cancel", _resourceCulture);
            }
        }
        
        public static string cancelled_by_user {
            get {
                return ResourceManager.GetString("cancelled_by_user", _resourceCulture);
            }
        }
        
        public static string chinese {
            get {
                return ResourceManager.GetString("chinese", _resourceCulture);
            }
        }
        
        public static string dutch {
            get {
                return ResourceManager.GetString("dutch", _resourceCulture);
            }
        }
        
        public static string english {
            get {
                return ResourceManager.GetString("english", _resourceCulture);
            }
        }
        
        public static string french {
            get {
                return ResourceManager.GetString("french", _resourceCulture);
            }
        }
        
        public static string gathering_system_info {
            get {
                return ResourceManager.GetString("gathering_system_info", _resourceCulture);
            }
        }
        
        public static string german {
            get {
                return ResourceManager.GetString("german", _resourceCulture);
            }
        }
        
        public static string instructions {
            get {
                return ResourceManager.GetString("instructions", _resourceCulture);
            }
        }
        
        public static string invalid_data {
            get {
                return ResourceManager.GetString("invalid_data", _resourceCulture);
            }
        }
        
        public static string italian {
            get {
                return ResourceManager.GetString("italian", _resourceCulture);
            }
        }
        
        public static string japanese {
            get {
                return ResourceManager.GetString("japanese", _resourceCulture);
            }
        }
        
        public static string korean {
            get {
                return ResourceManager.GetString("korean", _resourceCulture);
            }
        }
        
        public static string opening_browser {
            get {
                return ResourceManager.GetString("opening_browser", _resourceCulture);
            }
        }
        
        public static string opening_browser_extra {
            get {
                return ResourceManager.GetString("opening_browser_extra", _resourceCulture);
            }
        }
        
        public static string sending_to_website {
            get {
                return ResourceManager.GetString("sending_to_website", _resourceCulture);
            }
        }
        
        public static string spanish {
            get {
                return ResourceManager.GetString("spanish", _resourceCulture);
            }
        }
        
        public static string start {
            get {
                return ResourceManager.GetString("start", _resourceCulture);
            }
        }
        
        public static string throttled {
            get {
                return ResourceManager.GetString("throttled", _resourceCulture);
            }
        }
        
        public static string unknown_error {
            get {
                return ResourceManager.GetString("unknown_error", _resourceCulture);
            }
        }
        
        public static string unkown_server_error {
            get {
                return ResourceManager.GetString("unkown_server_error", _resourceCulture);
            }
        }
        
        public static string version_out_of_date {
            get {
                return ResourceManager.GetString("version_out_of_date", _resourceCulture);
            }
        }
        
        public static string webservice_not_available {
            get {
                return ResourceManager.GetString("webservice_not_available", _resourceCulture);
            }
        }
        
        public static string opening_browser_extraFormat(object arg0) {
            return string.Format(_resourceCulture, opening_browser_extra, arg0);
        }
        
        /// <summary>
        ///   Contains the string constants for each resource defined by .resx files.
        /// </summary>
        public class ResourceNames {
            
            public const string cancel = "cancel";
            
            public const string cancelled_by_user = "cancelled_by_user";
            
            public const string chinese = "chinese";
            
            public const string dutch = "dutch";
            
            public const string english = "english";
            
            public const string french = "french";
            
            public const string gathering_system_info = "gathering_system_info";
            
            public const string german = "german";
            
            public const string instructions = "instructions";
            
            public const string invalid_data = "invalid_data";
            
            public const string italian = "italian";
            
            public const string japanese = "japanese";
            
            public const string korean = "korean";
            
            public const string opening_browser = "opening_browser";
            
            public const string opening_browser_extra = "opening_browser_extra";
            
            public const string sending_to_website = "sending_to_website";
            
            public const string spanish = "spanish";
            
            public const string start = "start";
            
            public const string throttled = "throttled";
            
            public const string unknown_error = "unknown_error";
            
            public const string unkown_server_error = "unkown_server_error";
            
            public const string version_out_of_date = "version_out_of_date";
            
            public const string webservice_not_available = "webservice_not_available";
            
            public ResourceNames() {
            }
        }
    }
}

#pragma warning restore 1591
