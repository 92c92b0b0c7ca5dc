/*
 * Checks the rules the reflection wrapper enforces: black-list attributes on classes, assemblies,
 * constructors, methods and binding flags, and the namespace-based refusal. It also checks that
 * errors surface as the library's own exception types, that null arguments are refused, and that
 * repeated lookups of one member return the same wrapper object. The fixture types come from
 * Samples.cs. EmitAssembly writes small assemblies carrying an assembly black-list attribute, so
 * that Assembly.LoadFrom can be tested against real files.
 */
using System;
using System.IO;
using System.Linq;
using Crestron.SandboxCustomAttributes;
using Crestron.SimplSharp.Reflection;
using Xunit;
using Activator = Crestron.SimplSharp.Reflection.Activator;
using Assembly = Crestron.SimplSharp.Reflection.Assembly;

namespace ReflectionTests
{
    public class RuleTests
    {
        /// <summary>
        /// Type converts implicitly to CType, so these wrappers are built once when the class is
        /// first used and shared by every test.
        /// </summary>
        private static readonly CType SampleType = typeof(Sample);
        private static readonly CType GuardedType = typeof(Guarded);
        /// <summary>
        /// The GUID in "N" form is 32 hex digits with no hyphens, so each run writes its emitted
        /// assemblies into a fresh directory and never meets files left by an earlier run.
        /// </summary>
        private static readonly string EmitDirectory = Path.Combine(Path.GetTempPath(), "reflection-tests-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void RestrictedNamespaceIsRefused()
        {
            // Refusal is expected just for living in the restricted namespace, both when wrapping
            // the type and when creating an instance through Activator.
            Assert.Throws<RestrictionViolationException>(() => typeof(Crestron.SimplSharpProInternal.Internal).GetCType());
            Assert.Throws<RestrictionViolationException>(() => Activator.CreateInstance<Crestron.SimplSharpProInternal.Internal>());
        }

        [Theory]
        [InlineData(typeof(ClassNone), false)]
        [InlineData(typeof(ClassBoth), true)]
        [InlineData(typeof(ClassDmpsControl), true)]
        [InlineData(typeof(ClassXpanelControl), false)]
        public void ClassBlackListRefusesTheType(Type type, bool refused)
        {
            // Record.Exception returns null when nothing is thrown, so the assertion below
            // compares null with null for the allowed options.
            var thrown = Record.Exception(() => type.GetCType());

            Assert.Equal(refused ? typeof(RestrictionViolationException) : null, thrown?.GetType());
        }

        [Theory]
        [InlineData(BlackListOptions.None, "", false)]
        [InlineData(BlackListOptions.Both, "", true)]
        [InlineData(BlackListOptions.DmpsControl, "", true)]
        [InlineData(BlackListOptions.XpanelControl, "", false)]
        [InlineData(BlackListOptions.None, ".hidden", true)]
        public void AssemblyBlackListRefusesTheAssembly(BlackListOptions option, string folder, bool refused)
        {
            // For the option None with the folder ".hidden", the name is "EmittedNonehidden" and
            // the file goes into a dot-prefixed subfolder; that case expects refusal even though
            // the attribute itself allows the assembly. With an empty folder, Path.Combine returns
            // EmitDirectory unchanged.
            var path = EmitAssembly("Emitted" + option + folder.TrimStart('.'), option, Path.Combine(EmitDirectory, folder));

            var thrown = Record.Exception(() => Assembly.LoadFrom(path));

            Assert.Equal(refused ? typeof(RestrictionViolationException) : null, thrown?.GetType());
        }

        [Theory]
        [InlineData(typeof(int), false)]
        [InlineData(typeof(string), true)]
        [InlineData(typeof(double), true)]
        [InlineData(typeof(bool), false)]
        public void ConstructorBlackListRefusesTheConstructor(Type parameter, bool refused)
        {
            // Each Guarded constructor takes one parameter of a distinct type, so the parameter
            // type alone selects which black-list option is looked up: string means Both and
            // double means DmpsControl.
            var thrown = Record.Exception(() => GuardedType.GetConstructor(new CType[] { parameter }));

            Assert.Equal(refused ? typeof(RestrictionViolationException) : null, thrown?.GetType());
        }

        [Theory]
        [InlineData(BlackListOptions.None, false)]
        [InlineData(BlackListOptions.Both, true)]
        [InlineData(BlackListOptions.DmpsControl, true)]
        [InlineData(BlackListOptions.XpanelControl, false)]
        public void MethodbaseBlackListRefusesTheMethod(BlackListOptions option, bool refused)
        {
            // Guarded's method names match the enum member names, so option.ToString() turns, for
            // example, DmpsControl into the name of the method carrying that option.
            var thrown = Record.Exception(() => GuardedType.GetMethod(option.ToString()));

            Assert.Equal(refused ? typeof(RestrictionViolationException) : null, thrown?.GetType());
        }

        [Fact]
        public void RefusedMethodIsNotInvoked()
        {
            // GetMember is used because GetMethod("Both") would already throw. That lets the
            // assertion below show that Invoke refuses the method on its own.
            var both = (MethodInfo)GuardedType.GetMember("Both")[0];

            Assert.Throws<RestrictionViolationException>(() => both.Invoke(new Guarded(1), null));
        }

        [Fact]
        public void BlackListedBindingFlagIsRefused()
        {
            // IgnoreCase is refused because the test assembly declares it in a
            // BindingFlagsBlackList attribute in Samples.cs.
            var thrown = Assert.Throws<RestrictionViolationException>(() => SampleType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase));

            Assert.Contains("IgnoreCase is a Restricted BindingFlag", thrown.Message);
        }

        [Fact]
        public void MemberListsLeaveRefusedMembersOut()
        {
            var publicInstance = BindingFlags.Public | BindingFlags.Instance;

            // Refused methods are expected to be dropped from the list silently rather than making
            // the whole call throw. DeclaredOnly keeps inherited object methods out of the
            // expected names.
            Assert.Equal(new[] { "None", "XpanelControl" }, GuardedType.GetMethods(publicInstance | BindingFlags.DeclaredOnly).Select(m => m.Name));
            // Guarded declares no static methods, so the parameterless overload should return as
            // many methods as the public instance query.
            Assert.Equal(GuardedType.GetMethods(publicInstance).Length, GuardedType.GetMethods().Length);
            // Only the int and bool constructors survive the filter, in declaration order.
            Assert.Equal(new[] { "Int32", "Boolean" }, GuardedType.GetConstructors().Select(c => c.GetParameters()[0].ParameterType.Name));
            Assert.Equal(2, GuardedType.GetConstructors(publicInstance).Length);
        }

        [Fact]
        public void RuntimeExceptionsBecomeTheLibrarysOwn()
        {
            var sample = new Sample();

            // Sample overloads Add for two ints and two strings, so a lookup by name alone is
            // ambiguous. System.Reflection is not imported, so these exception names resolve
            // through the imported library namespaces.
            Assert.Throws<AmbiguousMatchException>(() => SampleType.GetMethod("Add"));
            var invocation = Assert.Throws<TargetInvocationException>(() => SampleType.GetMethod("Fail").Invoke(sample, null));
            Assert.IsType<InvalidOperationException>(invocation.InnerException);
            Assert.Throws<TargetParameterCountException>(() => SampleType.GetMethod("Greet").Invoke(sample, new object[] { "a", "b" }));
            // Both calls are fully qualified because System.IO is also imported and declares its
            // own FileNotFoundException.
            Assert.Throws<Crestron.SimplSharp.CrestronIO.FileNotFoundException>(() => Assembly.Load("No.Such.Assembly"));
            Assert.Throws<Crestron.SimplSharp.CrestronIO.FileNotFoundException>(() => Assembly.LoadFrom(Path.Combine(EmitDirectory, "missing.dll")));
        }

        [Fact]
        public void NullTypeOrElementIsRefused()
        {
            CType marker = typeof(MarkerAttribute);

            // The casts pick the overloads that take the library's Assembly and CType, since a
            // bare null would be ambiguous between overloads.
            Assert.Throws<ArgumentNullException>(() => CAttribute.GetCustomAttribute((Assembly)null, marker));
            Assert.Throws<ArgumentNullException>(() => CAttribute.IsDefined(SampleType, null));
            Assert.Throws<ArgumentNullException>(() => SampleType.IsAssignableFrom(null));
            Assert.Throws<ArgumentNullException>(() => SampleType.GetCustomAttributes(null, false));
            Assert.Throws<ArgumentNullException>(() => CType.GetTypeCode(null));
            Assert.Throws<ArgumentNullException>(() => Activator.CreateInstance((CType)null));
        }

        [Fact]
        public void OneWrapperStandsForEachLiveMember()
        {
            // Assert.Same checks reference identity, so each lookup of the same member, parameter
            // or module must return the identical cached wrapper rather than an equal copy.
            Assert.Same(SampleType.GetMethod("Greet"), SampleType.GetMethod("Greet"));
            Assert.Same(SampleType.GetProperty("Name"), SampleType.GetProperties().Single(p => p.Name == "Name"));
            Assert.Same(SampleType.GetMethod("Greet").GetParameters()[0], SampleType.GetMethod("Greet").GetParameters()[0]);
            Assert.Same(SampleType.Module, SampleType.Module);
            Assert.Same(Assembly.GetExecutingAssembly(), SampleType.Assembly);
        }

        private static string EmitAssembly(string name, BlackListOptions option, string directory)
        {
            // typeof(object).Assembly supplies the core library that the persisted assembly refers
            // to for base types.
            var builder = new System.Reflection.Emit.PersistedAssemblyBuilder(new System.Reflection.AssemblyName(name), typeof(object).Assembly);
            var attribute = typeof(AssemblyBlackListAttribute).GetConstructor(new[] { typeof(BlackListOptions) });
            builder.SetCustomAttribute(new System.Reflection.Emit.CustomAttributeBuilder(attribute, new object[] { option }));
            // One public type is defined and created before Save, so the saved module is not
            // empty.
            builder.DefineDynamicModule(name).DefineType("Emitted", System.Reflection.TypeAttributes.Public).CreateType();
            // CreateDirectory does nothing when the directory already exists, so several theory
            // cases can share a folder.
            Directory.CreateDirectory(directory);
            var path = Path.Combine(directory, name + ".dll");
            builder.Save(path);
            return path;
        }
    }
}
