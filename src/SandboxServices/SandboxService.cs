/*
 * Decides whether reflection targets are off limits to sandboxed code. The static constructor
 * loads a whitelist once: it decrypts SimplSharpData.dat from the program directory, verifies a
 * one-byte checksum, and parses the XML into WhitelistType entries plus the list of their root
 * namespace segments. Type checks combine that whitelist with a fixed internal namespace list.
 * Assembly, constructor, method and class checks read blacklist attributes and turn their
 * BlackListOptions into a verdict based on the runtime environment. If loading failed,
 * SandboxError makes every check except SanitizeBindingFlags report blacklisted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Crestron.Console;
using Crestron.SandboxCustomAttributes;
using Crestron.SimplSharp;
using BindingFlags = Crestron.SimplSharp.Reflection.BindingFlags;
namespace SandboxServices
{
    public static class SandboxService
    {
        /// <summary>
        /// Filled only by ProcessWhitelist, with one entry per namespace element in document order;
        /// duplicates are kept, and lookups take the first match.
        /// </summary>
        private static List<WhitelistType> Whitelist { get; set; }
        /// <summary>
        /// Holds the first dot-separated segment of each whitelisted namespace, deduplicated. For
        /// example, entries "System.IO" and "System.Text" give just "System". Any namespace
        /// starting with one of these must appear in Whitelist to be allowed.
        /// </summary>
        private static List<string> BaseNamespaces { get; set; }
        /// <summary>
        /// Set when loading the whitelist throws; every check that reads it then returns true,
        /// meaning blacklisted.
        /// </summary>
        private static bool SandboxError;
        
        /// <summary>
        /// The collections are created before InitializeSandbox, so they are non-null even when it
        /// returns early or throws; ProcessWhitelist adds to Whitelist, so this order is required.
        /// </summary>
        static SandboxService()
        {
            Whitelist = new List<WhitelistType>();
            BaseNamespaces = new List<string>();
            SandboxError = false;
            InitializeSandbox();
        }

        /// <summary>
        /// Second namespace segments that are denied under a first segment of "Crestron", compared
        /// case-insensitively by IsBlackListedCrestronNamespace.
        /// </summary>
        private static readonly string[] BlackListedCrestronNameSpaces = { "SimplSharpProInternal"};

        /// <summary>
        /// Assembly titles from AssemblyTitleAttribute that count as blacklisted,
        /// case-insensitively, but only for assemblies that carry no AssemblyBlackListAttribute.
        /// </summary>
        private static readonly string[] BlackListedLegacyCrestronAssemblies = {"SimplSharpPro" , "CustomAppManager" ,
   "CrestronSharpHelperInterface" , "CrestronSharpReflectionInterface" , "DMInternalSupport" ,	"DeviceSupport" , "Keypads" ,
   "SimplSharpProAudioDistribution" , "SimplSharpProDM" , "SimplSharpProEthernetCommunications" , "SimplSharpProFusion" ,
   "SimplSharpProGeneralIO" , "SimplSharpProLighting" , "SimplSharpProMedia" ,"SimplSharpProRemotes" , "SimplSharpProShade" ,
   "SimplSharpProThermostats" ,	"SimplSharpProThreeSeriesCards" , "SimplSharpProUI" , "SimplSharpProUC" , "SimplSharpProGateways" ,
   "CrestronCustomAttributes" , "SPlusHeader" , "SplusLibrary" , "SplusManagerApp" , "SplusObjects","Crestron.SimplSharp.SQLite Core"};

        private static void InitializeSandbox()
        {
            try
            {
                // With no room id, or when not on Windows CE, nothing is loaded: Whitelist and
                // BaseNamespaces stay empty, so type checks fall back to the internal namespace
                // list alone.
                if (String.IsNullOrEmpty(InitialParametersClass.RoomId) || !InitialParametersClass.IsPlatformWindowsCe())
                {
                    return;
                }
                // A missing or undecryptable file throws here, and the catch below handles it.
                var data = GetData(Path.Combine(InitialParametersClass.ProgramDirectory.ToString(),"SimplSharpData.dat"));

                if (data != null)
                {
                    // Code page 28591 (ISO-8859-1) maps each char from 0 to 255 to one byte of
                    // equal value; the last byte holds the stored checksum.
                    byte[] totalData = Encoding.GetEncoding(28591).GetBytes(data);
                    int stringCheckSum = totalData[totalData.Length - 1];
                    // The checksum byte is zeroed before summing, so it does not count toward its
                    // own value. An empty string would make the index negative and throw into the
                    // catch.
                    totalData[totalData.Length - 1] = 0;
                    int calculateCheckSum = CalculateChecksum(totalData);

                    // On a match, the last byte is dropped and the rest is decoded as ASCII and
                    // parsed as XML. A mismatch is logged and thrown, and the catch turns it into
                    // SandboxError.
                    if (stringCheckSum == calculateCheckSum)
                    {
                        var decryptedXml = Encoding.ASCII.GetString(totalData, 0, totalData.Length - 1);
                        ProcessWhitelist(decryptedXml);
                    }
                    else
                    {
                        ErrorLog.Error("Error While Processing Sandbox Data\r\n");
                        throw new Exception("Error While Processing Sandbox Data");
                    }
                }
                // This is computed even when no data was read; an empty Whitelist yields an empty
                // list.
                BaseNamespaces = Whitelist.Select(ns => ns.Namespace.Split('.')[0]).Distinct().ToList();
            }
            catch(Exception fe)
            {
                // Any failure, including a checksum mismatch or malformed XML, sets the flag, is
                // logged, and is rethrown, so the exception leaves the static constructor.
                SandboxError = true;
                ErrorLog.Exception("Exception While Processing Sandbox Data\r\n",fe);
                throw new Exception("Exception While Processing Sandbox Data", fe);
            }
        }

        /// <summary>
        /// These internal entry points only forward to the private implementations below.
        /// </summary>
        internal static bool IsTypeBlackListed(string namespaceName, string typeName)
        {
            return IsTypeBlackListedInternal(namespaceName, typeName);
        }

        internal static bool IsBlackListed(Assembly assemblyName)
        {
            return IsBlackListedInternal(assemblyName);
        }
        internal static bool IsBlackListed(System.Reflection.ConstructorInfo constructorName)
        {
            return IsBlackListedInternal(constructorName);
        }
        internal static bool IsBlackListed(System.Reflection.MethodBase methodBaseName)
        {
            return IsBlackListedInternal(methodBaseName);
        }
        internal static bool IsBlackListed(BlackListOptions blackListAttributes)
        {
            return IsBlackListedInternal(blackListAttributes);
        }
        /// <summary>
        /// Returns the flags unchanged or throws RestrictionViolationException; unlike the other
        /// checks, it does not consult SandboxError.
        /// </summary>
        internal static BindingFlags SanitizeBindingFlags(Type typeVal,BindingFlags flagsVal)
        {
            return SanitizeBindingFlagsInternal(typeVal,flagsVal);
        }

        internal static bool IsBlackListedClassOrAssembly(Type typename)
        {
            return IsBlackListedClassOrAssemblyInternal(typename);
        }

        private static bool IsTypeBlackListedInternal(string namespaceName, string typeName)
        {
            if(SandboxError)
            {
                return true;
            }

            var BlackListed = false;
            // A null namespace, as on global-namespace types, or a null name counts as allowed,
            // but only after the SandboxError check.
            if (namespaceName == null || typeName == null)
            {
                return false;
            }
            // Suppose only "System.IO" is whitelisted. Then "System.Net"/"WebClient" shares the
            // root "System" but has no entry, so it is blacklisted. "System.IO"/"File" is allowed
            // unless File is listed in BlackTypes. "MyApp"/"Foo" skips the whitelist entirely.
            if (BaseNamespaces.Any(bns => namespaceName.StartsWith(bns)))
            {
                var ns = Whitelist.FirstOrDefault(entry => entry.Namespace.Equals(namespaceName, StringComparison.OrdinalIgnoreCase));
                BlackListed = ns == null;
                if (!BlackListed)
                {
                    BlackListed = ns.BlackTypes.Any(b => b.Equals(typeName, StringComparison.OrdinalIgnoreCase));
                }
            }
            if (!BlackListed)
            {
                // This runs for every namespace, whitelisted or not. For example,
                // "Crestron.SimplSharpProInternal" with type "X" splits to the second segment
                // "SimplSharpProInternal" and is denied.
                BlackListed = IsBlackListedCrestronNamespace(namespaceName + "." + typeName);
            }

            return BlackListed;
        }

        private static bool IsBlackListedInternal(Assembly assemblyName)
        {
            if(SandboxError)
            {
                return true;
            }
            // Four checks run in order, each only while the previous ones allowed the assembly:
            // the AssemblyBlackListAttribute, the internal namespace list on the full name, the
            // hidden-directory test on the assembly location, and finally the legacy title list.
            bool blackListed = false;
            AssemblyBlackListAttribute attr = null;
            try
            {
                // SingleOrDefault throws when more than one attribute is present; that, like any
                // read failure, counts as not blacklisted for this step.
                attr = assemblyName.GetCustomAttributes(typeof(AssemblyBlackListAttribute), false).Cast<AssemblyBlackListAttribute>().SingleOrDefault();
                if (attr != null)
                {
                    blackListed = IsBlackListed(attr.BlackListAttributes);
                }
                else
                {
                    blackListed = false;
                }
            }
            catch
            {
                blackListed = false;
            }
            if (!blackListed)
            {
                blackListed = IsBlackListedCrestronNamespace(assemblyName.FullName);
            }
            if (!blackListed)
            {
                // On Mono or .NET, CodeBase is parsed as a Uri and its AbsolutePath is used;
                // otherwise it is used as is. The containing directory is then tested with
                // IsDirHidden.
                var location = assemblyName.GetName().CodeBase;
                if (InitialParametersClass.IsRunningOnMonoOrDotNet())
                {
                    Uri testUri = new Uri(location);
                    location = testUri.AbsolutePath;
                }
                location = Path.GetDirectoryName(location);
                blackListed = Crestron.SimplSharp.CrestronIO.Program0HiddenDirAndFileSystemHandling.IsDirHidden(location);
            }
            // Because of attr == null, the legacy title list applies only to assemblies without an
            // explicit attribute, so an attribute set to None overrides a legacy title match.
            if (!blackListed && attr == null)
            {
                blackListed = IsBlackListedLegacyCrestronAssembly(assemblyName);
            }
            return blackListed;
        }

        /// <summary>
        /// Splits on '.' and denies only when the first segment is "Crestron", case-insensitively,
        /// and the second segment matches an entry of BlackListedCrestronNameSpaces; a
        /// single-segment name is allowed.
        /// </summary>
        private static bool IsBlackListedCrestronNamespace(string fullName)
        {
            if(SandboxError)
            {
                return true;
            }
            var split = fullName.Split('.');
            if (string.Compare(split[0], "Crestron", true) == 0)
            {
                if (split.Length > 1)
                {
                    foreach (var name in BlackListedCrestronNameSpaces)
                    {
                        if (String.Equals(split[1], name, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the first AssemblyTitleAttribute; a missing title or a read failure counts as
        /// allowed.
        /// </summary>
        private static bool IsBlackListedLegacyCrestronAssembly(Assembly assemblyName)
        {
            if(SandboxError)
            {
                return true;
            }
            string title = "unknown";
            try
            {
                object[] attributes = assemblyName.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes == null || attributes.Length == 0)
                {
                    return false;
                }
                AssemblyTitleAttribute attr = attributes[0] as AssemblyTitleAttribute;
                if (attr == null)
                {
                    return false;
                }
                title = attr.Title;

            }
            catch
            {
                return false;
            }
            // Search the black list and return true if matched
            foreach (var name in BlackListedLegacyCrestronAssemblies)
            {
                if (String.Equals(title, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// If the attribute is present, its options decide; if it is absent, the constructor is
        /// allowed. Only when reading attributes throws, for example when several attributes make
        /// SingleOrDefault throw, does the declaring type's class-or-assembly check decide.
        /// </summary>
        private static bool IsBlackListedInternal(ConstructorInfo constructorName)
        {
            if(SandboxError)
            {
                return true;
            }
            try
            {
                var attr = constructorName.GetCustomAttributes(typeof (ConstructorBlackListAttribute), false).Cast<ConstructorBlackListAttribute>().SingleOrDefault();
                if (attr != null)
                {
                    return IsBlackListed(attr.BlackListAttributes);
                }
                return false;
            }
            catch
            {
                return IsBlackListedClassOrAssembly(constructorName.DeclaringType);
            }
        }

        /// <summary>
        /// Follows the constructor check's pattern, except that a null method counts as allowed.
        /// </summary>
        private static bool IsBlackListedInternal(MethodBase methodBaseName)
        {
            if(SandboxError)
            {
                return true;
            }

            if (methodBaseName == null)
            {
                return false;
            }
            try
            {
                var attr = methodBaseName.GetCustomAttributes(typeof (MethodbaseBlackListAttribute), false).Cast<MethodbaseBlackListAttribute>().SingleOrDefault();
                if (attr != null)
                {
                    return IsBlackListed(attr.BlackListAttributes);
                }
                
                return false;
            }
            catch
            {
                return IsBlackListedClassOrAssembly(methodBaseName.DeclaringType);
            }
        }
        /// <summary>
        /// Maps options to a verdict: None and unknown values allow, Both denies, DmpsControl
        /// denies only when the runtime environment is SimplSharpPro, and XpanelControl denies only
        /// when it is not.
        /// </summary>
        private static bool IsBlackListedInternal(BlackListOptions blackListAttributes)
        {
            if(SandboxError)
            {
                return true;
            }
            var retVal = false;
            try
            {
                switch (blackListAttributes)
                {
                    case BlackListOptions.None:
                        retVal = false;
                        break;
                    case BlackListOptions.Both:
                        retVal = true;
                        break;
                    case BlackListOptions.DmpsControl:
                        if (CrestronEnvironment.RuntimeEnvironment == eRuntimeEnvironment.SimplSharpPro)
                        {
                            retVal = true;
                        }
                        else
                        {
                            retVal = false;
                        }
                        break;
                    case BlackListOptions.XpanelControl:
                        if (CrestronEnvironment.RuntimeEnvironment == eRuntimeEnvironment.SimplSharpPro)
                        {
                            retVal = false;
                        }
                        else
                        {
                            retVal = true;
                        }
                        break;
                    default:
                        retVal = false;
                        break;
                }
            }
            catch
            {
                // A failure while reading the runtime environment counts as allowed.
                retVal = false;
            }
            return retVal;
        }

        private static BindingFlags SanitizeBindingFlagsInternal(Type typeVal,BindingFlags flagsVal)
        {
            var requestedAccess = flagsVal;
            try
            {
                // The blacklist comes from the type's assembly, not the type itself. Read
                // failures, including a null type, are swallowed and leave the flags unchanged.
                var attr = typeVal.Assembly.GetCustomAttributes(typeof(BindingFlagsBlackListAttribute), false).Cast<BindingFlagsBlackListAttribute>().SingleOrDefault();
                if (attr != null)
                {
                    var blackListFlags = attr.BlackListAttributes;
                    if(blackListFlags!=BindingFlags.None)
                    {
                        // For example, flags Public|NonPublic|Instance with NonPublic blacklisted
                        // leave Public|Instance.
                        requestedAccess = flagsVal & ~blackListFlags;
                    }
                }
            }
            catch
            {
            }
            if (requestedAccess != flagsVal)
            {
                // XOR recovers exactly the stripped bits, NonPublic in that example, for the
                // message. So the method never returns altered flags: it returns the input or
                // throws.
                var restrictedMembers = requestedAccess ^ flagsVal;
                throw new Crestron.SimplSharp.Reflection.RestrictionViolationException(string.Format("{0} is a Restricted BindingFlag",restrictedMembers));
            }
            return requestedAccess;
        }

        /// <summary>
        /// A successful read of ClassBlackListAttribute, found or not, sets parentchecked and ends
        /// the check, so a type with no attribute is allowed without looking at its assembly. The
        /// assembly's AssemblyBlackListAttribute is consulted only when the class read threw.
        /// </summary>
        private static bool IsBlackListedClassOrAssemblyInternal(Type typename)
        {
            if(SandboxError)
            {
                return true;
            }

            var retVal = false;
            var parentchecked = false;
            try
            {
                var attr = typename.GetCustomAttributes(typeof(ClassBlackListAttribute), false).Cast<ClassBlackListAttribute>().SingleOrDefault();
                if (attr != null)
                {
                    retVal = IsBlackListed(attr.BlackListAttributes);
                }
                else
                {
                    retVal = false;
                }
                parentchecked = true;
            }
            catch
            {
                retVal = false;
            }
            if (!parentchecked)
            {
                try
                {

                    var attr = typename.Assembly.GetCustomAttributes(typeof(AssemblyBlackListAttribute), false).Cast<AssemblyBlackListAttribute>().SingleOrDefault();
                    if (attr != null)
                    {
                        retVal = IsBlackListed(attr.BlackListAttributes);
                    }
                    else
                    {
                        retVal = false;
                    }

                }
                catch
                {
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// File.OpenRead throws on a missing file, and the using block disposes the stream whether
        /// decryption succeeds or not.
        /// </summary>
        private static string GetData(string name)
        {
            string decrypedText = null;
            using (var stream = File.OpenRead(name))
            {
                decrypedText = Decrypt(stream);
            }
            return decrypedText;
        }
    
        /// <summary>
        /// Uses Rijndael with a 256-bit block, so the IV must be 32 bytes; both key and IV come
        /// from ConsoleServiceCEKeyGen. StreamReader reads the whole decrypted stream as text.
        /// </summary>
        private static string Decrypt(Stream stream)
        {
            string decrypedText = null;
            RijndaelManaged rjdl = null;
            try
            {
                var decryptionKey = ConsoleServiceCEKeyGen.GeneratKey();
                var decryIV = ConsoleServiceCEKeyGen.ModBytes(decryptionKey);
                rjdl = new RijndaelManaged();
                rjdl.BlockSize = 256;
                rjdl.Key = decryptionKey;
                rjdl.IV = decryIV;
                var decryptor = rjdl.CreateDecryptor();
                using (var swDecrypt = new CryptoStream(stream, decryptor, CryptoStreamMode.Read))
                {
                    using (var srd = new StreamReader(swDecrypt))
                    {
                        decrypedText = srd.ReadToEnd();
                    }
                }
            }
            catch
            {
                // Rethrows the original exception unchanged; the finally block still clears the
                // algorithm object on both paths.
                throw;
            }
            finally
            {
                if (rjdl != null)
                {
                    rjdl.Clear();
                }
            }
            return decrypedText;
        }

        /// <summary>
        /// Sums all bytes, takes the remainder modulo 125, and lifts values below 34 by 34, giving
        /// 34 to 124 while the sum fits in an int. For example, a sum of 300 gives 50, and a sum of
        /// 260 gives 10, which is raised to 44.
        /// </summary>
        private static int CalculateChecksum(byte[] byteToCalculate)
        {
            int Checksum = 0;
            foreach (byte b in byteToCalculate)
            {
                Checksum += b;
            }
            Checksum = Checksum % 125;
            if (Checksum < 34)
                Checksum += 34;
            return Checksum;
        }

        /// <summary>
        /// Expects namespace elements with a name attribute at any depth, each with descendant type
        /// elements naming denied types. A missing name attribute throws NullReferenceException,
        /// which InitializeSandbox turns into SandboxError.
        /// </summary>
        private static void ProcessWhitelist(string whitelistContents)
        {
            var xdoc = XDocument.Parse(whitelistContents);
            foreach (var ns in xdoc.Descendants("namespace"))
            {
                var name = ns.Attribute("name").Value;
                var whitelisttype = new WhitelistType(name);
                foreach (var type in ns.Descendants("type"))
                {
                    whitelisttype.BlackTypes.Add(type.Attribute("name").Value);
                }
                Whitelist.Add(whitelisttype);
            }
        }

        /// <summary>
        /// Has no body; calling it makes sure the static constructor, and so the whitelist load,
        /// has run.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
