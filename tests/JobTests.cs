/*
 * xUnit tests that run the library's reflection surface against the test type Sample and its
 * companions. Each test converts System.Type to CType implicitly, casts CType back to Type to
 * compare with system types, and builds its own Sample, so no test depends on another. Several
 * tests use Assert.Same, so they require that repeated lookups of one type or member give back the
 * same wrapper instance. StringFirstBinder records the name of each override the library calls, so
 * the last binder test can check both which calls happen and their order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;
using Xunit;
using Activator = Crestron.SimplSharp.Reflection.Activator;

namespace ReflectionTests
{
    public class JobTests
    {
        /// <summary>
        /// This is converted once and shared read-only by every test.
        /// </summary>
        private static readonly CType SampleType = typeof(Sample);
        private const BindingFlags PublicInstance = BindingFlags.Public | BindingFlags.Instance;

        [Fact]
        public void TypeBecomesCTypeThatAnswersItsMetadata()
        {
            CType type = typeof(Sample);

            // The two routes to a CType must yield the very same instance, not just equal ones.
            Assert.Same(type, typeof(Sample).GetCType());
            Assert.True(type.Equals(typeof(Sample)));
            Assert.Equal("Sample", type.Name);
            // The explicit cast to Type turns the CType back into a system type for Assert.Equal.
            Assert.Equal(typeof(Base), (Type)type.BaseType);
            // The open List<> is closed over int, and the result must equal the system's
            // List<int>.
            CType list = typeof(List<>).GetCType().MakeGenericType(typeof(int));
            Assert.Equal(typeof(List<int>), (Type)list);
            Assert.Equal(typeof(int), (Type)list.GetGenericArguments()[0]);
            Assert.True(typeof(IGreeter).GetCType().IsAssignableFrom(type));
            Assert.Equal(TypeCode.Int32, CType.GetTypeCode(typeof(int)));
        }

        [Fact]
        public void MembersAreFoundByNameFlagsAndSignature()
        {
            CType type = SampleType;

            // An exact (string, string) signature picks the Add overload that returns string, not
            // the one taking ints.
            Assert.Equal(typeof(string), (Type)type.GetMethod("Add", new CType[] { typeof(string), typeof(string) }).ReturnType);
            Assert.Contains(type.GetMethods(PublicInstance), m => m.Name == "Echo");
            Assert.Equal("Name", type.GetProperty("Name", PublicInstance).Name);
            // The indexer shows up as a property named Item.
            Assert.Contains(type.GetProperties(), p => p.Name == "Item");
            Assert.Equal("Count", type.GetField("Count", PublicInstance).Name);
            // Sequence equality requires that Count be Sample's only public field.
            Assert.Equal(new[] { "Count" }, type.GetFields().Select(f => f.Name));
            Assert.Equal("Changed", type.GetEvent("Changed").Name);
            Assert.Single(type.GetEvents(PublicInstance));
            Assert.Equal("count", type.GetConstructor(new CType[] { typeof(int) }).GetParameters()[0].Name);
            // Sample must have exactly two public instance constructors: the parameterless one
            // behind new Sample() and the one taking int count.
            Assert.Equal(2, type.GetConstructors(PublicInstance).Length);
            Assert.Equal(MemberTypes.Method, type.GetMember("RaiseChanged")[0].MemberType);
            Assert.Contains(type.GetMembers(PublicInstance), m => m.MemberType == MemberTypes.Event);
            // Only the visibility flag is passed, since nested types are neither instance nor
            // static members.
            Assert.Equal("Inner", type.GetNestedType("Inner", BindingFlags.Public).Name);
            Assert.Single(type.GetNestedTypes(BindingFlags.Public));
            // This relies on the DefaultMemberAttribute("Item") that C# emits for a class with an
            // indexer.
            Assert.Equal("Item", type.GetDefaultMembers()[0].Name);
            // The test assumes IGreeter comes first in the interface list.
            Assert.Equal(typeof(IGreeter), (Type)type.GetInterfaces()[0]);
        }

        [Fact]
        public void MethodIsInvokedAndDescribed()
        {
            var sample = new Sample();
            MethodInfo add = SampleType.GetMethod("Add", new CType[] { typeof(int), typeof(int) });

            // Arguments 2 and 3 must give a boxed 5.
            Assert.Equal(5, add.Invoke(sample, new object[] { 2, 3 }));
            Assert.Equal(typeof(int), (Type)add.ReturnType);
            Assert.Equal(new[] { "a", "b" }, add.GetParameters().Select(p => p.Name));

            // GetMethod by name alone needs Echo to have a single overload, and MakeGenericMethod
            // then closes it over string.
            MethodInfo echo = SampleType.GetMethod("Echo").MakeGenericMethod(typeof(string));
            Assert.Equal("x", echo.Invoke(sample, new object[] { "x" }));
            // The closed generic method reports GenericInnerObject as its ReturnType, not string.
            Assert.Equal(typeof(GenericInnerObject), (Type)echo.ReturnType);
        }

        [Fact]
        public void ObjectIsCreatedByConstructorActivatorAndAssembly()
        {
            // The (int) constructor gets 7, and the test requires it to end up in Count.
            var made = (Sample)SampleType.GetConstructor(new CType[] { typeof(int) }).Invoke(new object[] { 7 });

            Assert.Equal(7, made.Count);
            Assert.IsType<Sample>(Activator.CreateInstance(SampleType));
            Assert.IsType<Sample>(Activator.CreateInstance<Sample>());
            // Assembly.CreateInstance needs the name qualified with its namespace.
            Assert.IsType<Sample>(Assembly.GetExecutingAssembly().CreateInstance("ReflectionTests.Sample"));
        }

        [Fact]
        public void PropertyIsSetAndRead()
        {
            var sample = new Sample();
            PropertyInfo name = SampleType.GetProperty("Name");
            // This overload sends null binder, index and culture down PropertyInfoImpl's
            // sanitizing path and its null-binder branch.
            name.SetValue(sample, "box", BindingFlags.SetProperty, null, null, null);

            Assert.Equal("box", name.GetValue(sample, BindingFlags.GetProperty, null, null, null));
            Assert.Equal("set_Name", name.GetSetMethod().Name);
            // GetAccessors() counts only public accessors, here the getter and the setter.
            Assert.Equal(2, name.GetAccessors().Length);

            PropertyInfo item = SampleType.GetProperty("Item");
            // The value stored under key "k" must read back as 4 through the same key.
            item.SetValue(sample, 4, new object[] { "k" });
            Assert.Equal(4, item.GetValue(sample, new object[] { "k" }));
            Assert.Equal("get_Item", item.GetGetMethod().Name);
            Assert.Equal(typeof(string), (Type)item.GetIndexParameters()[0].ParameterType);
        }

        [Fact]
        public void FieldIsSetAndRead()
        {
            var sample = new Sample();
            FieldInfo count = SampleType.GetField("Count");
            count.SetValue(sample, 9);
            Assert.Equal(9, count.GetValue(sample));

            // The flag overload with a null binder and culture writes 10 over the 9 set by the
            // simpler overload.
            count.SetValue(sample, 10, BindingFlags.SetField, null, null);
            Assert.Equal(10, sample.Count);
            Assert.Equal(typeof(int), (Type)count.FieldType);
        }

        [Fact]
        public void EventHandlerIsAddedRaisedAndRemoved()
        {
            var sample = new Sample();
            var raised = 0;
            EventHandler handler = (sender, e) => raised++;
            EventInfo changed = SampleType.GetEvent("Changed");

            changed.AddEventHandler(sample, handler);
            sample.RaiseChanged();
            changed.RemoveEventHandler(sample, handler);
            sample.RaiseChanged();

            // The handler counts only the first raise, because it is removed before the second
            // one, so raised ends at 1.
            Assert.Equal(1, raised);
            Assert.Equal(typeof(EventHandler), (Type)changed.EventHandlerType);
        }

        [Fact]
        public void ParameterIsDescribed()
        {
            MethodInfo greet = SampleType.GetMethod("Greet");
            ParameterInfo name = greet.GetParameters()[0];

            Assert.Equal("name", name.Name);
            Assert.Equal(typeof(string), (Type)name.ParameterType);
            Assert.Equal(0, name.Position);
            // DefaultValue must give the optional parameter's default, "world".
            Assert.Equal("world", name.DefaultValue);
            // Member must return the same MethodInfo instance that GetMethod produced.
            Assert.Same(greet, name.Member);
        }

        [Fact]
        public void CustomAttributesAreRead()
        {
            CType marker = typeof(MarkerAttribute);
            MethodInfo greet = SampleType.GetMethod("Greet");

            // Each MarkerAttribute carries a Where string naming the target it sits on, so every
            // lookup is checked against its own target.
            Assert.Equal("assembly", ((MarkerAttribute)CAttribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), marker)).Where);
            Assert.Equal("property", ((MarkerAttribute)CAttribute.GetCustomAttribute(SampleType.GetProperty("Name"), marker)).Where);
            Assert.Equal("module", ((MarkerAttribute)CAttribute.GetCustomAttribute(SampleType.Module, marker)).Where);
            Assert.Equal("parameter", ((MarkerAttribute)CAttribute.GetCustomAttribute(greet.GetParameters()[0], marker)).Where);
            Assert.True(SampleType.IsDefined(marker, false));
            Assert.Equal("type", ((MarkerAttribute)SampleType.GetCustomAttributes(marker, false)[0]).Where);
            // Attributes on the return value are reached through ReturnTypeCustomAttributes, not
            // through the method itself.
            Assert.Equal("return", ((MarkerAttribute)greet.ReturnTypeCustomAttributes.GetCustomAttributes(marker, false)[0]).Where);
        }

        [Fact]
        public void AssemblyIsLoadedAndAnswers()
        {
            Assembly tests = Assembly.GetExecutingAssembly();
            Assert.Equal(typeof(Sample).Assembly.FullName, tests.FullName);

            Assembly library = Assembly.Load("Crestron.SimplSharp.Reflection");
            // Loading by simple name, by AssemblyName and from the file path must all yield one
            // Assembly instance.
            Assert.Same(library, Assembly.Load(new AssemblyName { Name = "Crestron.SimplSharp.Reflection" }));
            Assert.Same(library, Assembly.LoadFrom(typeof(CType).Assembly.Location));
            Assert.Equal(typeof(CType), (Type)library.GetType("Crestron.SimplSharp.Reflection.CType"));
            Assert.Contains(library.GetTypes(), t => t.Name == "Binder");
            Assert.Equal("Crestron.SimplSharp.Reflection", library.GetName().Name);
            Assert.Single(library.GetModules());
            // The display name must end at the culture part, with nothing after it.
            Assert.EndsWith("Culture=neutral", library.ToString());

            Stream resource = tests.GetManifestResourceStream("greeting.txt");
            var bytes = new byte[resource.Length];
            // A single Read of Length bytes is expected to fill the whole buffer.
            resource.Read(bytes, 0, bytes.Length);
            // The expected text ends with a line feed, so the resource's final newline is part of
            // the comparison.
            Assert.Equal("hello from a resource\n", Encoding.UTF8.GetString(bytes));
        }

        [Fact]
        public void AssemblyNameIsBuiltChangedAndCloned()
        {
            var name = new AssemblyName { Name = "Widget", Version = new Version(1, 2) };
            name.Flags = AssemblyNameFlags.Retargetable;
            // The clone must not change when the original is renamed afterwards.
            var copy = (AssemblyName)name.Clone();
            name.Name = "Changed";

            Assert.Equal("Widget", copy.Name);
            Assert.Equal(new Version(1, 2), copy.Version);
            Assert.Equal(AssemblyNameFlags.Retargetable, copy.Flags);
            // FullName is built from the current Name and Version: Version(1, 2) prints as 1.2,
            // giving "Changed, Version=1.2".
            Assert.StartsWith("Changed, Version=1.2", name.FullName);
        }

        [Fact]
        public void ModuleAnswersNameAssemblyTypesAndAttributes()
        {
            // GetCType on CType's own type reaches the library's module.
            Module module = typeof(CType).GetCType().Module;

            Assert.Equal("Crestron.SimplSharp.Reflection.dll", module.Name);
            Assert.Same(Assembly.Load("Crestron.SimplSharp.Reflection"), module.Assembly);
            Assert.Equal(typeof(CType), (Type)module.GetType("Crestron.SimplSharp.Reflection.CType"));
            Assert.Contains(module.GetTypes(), t => t.Name == "CType");
            Assert.True(SampleType.Module.IsDefined(typeof(MarkerAttribute), false));
            Assert.Single(SampleType.Module.GetCustomAttributes(typeof(MarkerAttribute), false));
        }

        [Fact]
        public void HandlesGiveBackTheMember()
        {
            MethodInfo raise = SampleType.GetMethod("RaiseChanged");
            FieldInfo count = SampleType.GetField("Count");

            // Each handle round trip must give back the same wrapper instance.
            Assert.Same(raise, MethodBase.GetMethodFromHandle(raise.MethodHandle));
            Assert.Same(count, FieldInfo.GetFieldFromHandle(count.FieldHandle));
            Assert.Same(SampleType, CType.GetTypeFromHandle(SampleType.TypeHandle));
        }

        [Fact]
        public void DefaultBinderChoosesAnOverload()
        {
            // GetMember returns every Add overload, and they are cast to MethodBase as
            // SelectMethod expects.
            MethodBase[] adds = SampleType.GetMember("Add").Cast<MethodBase>().ToArray();

            // Given the types (string, string), the default binder must choose the overload that
            // returns string.
            var chosen = (MethodInfo)CType.DefaultBinder.SelectMethod(PublicInstance, adds, new CType[] { typeof(string), typeof(string) }, null);

            Assert.Equal(typeof(string), (Type)chosen.ReturnType);
        }

        [Fact]
        public void CallersBinderIsAskedAndItsChoiceUsed()
        {
            var binder = new StringFirstBinder();
            var sample = new Sample();

            // No Add takes (long, long), so the choice falls to the binder, which returns the
            // first candidate whose first parameter is a string.
            MethodInfo add = SampleType.GetMethod("Add", PublicInstance, binder, new CType[] { typeof(long), typeof(long) }, null);
            Assert.Equal(typeof(string), (Type)add.ReturnType);
            // No constructor's first parameter is a string, so the binder falls back to match[0],
            // which must be the one taking int.
            ConstructorInfo constructor = SampleType.GetConstructor(PublicInstance, binder, new CType[] { typeof(long) }, null);
            Assert.Equal(typeof(int), (Type)constructor.GetParameters()[0].ParameterType);
            PropertyInfo item = SampleType.GetProperty("Item", PublicInstance, binder, null, new CType[] { typeof(int) }, null);
            Assert.Equal("Item", item.Name);

            MethodInfo addNumbers = SampleType.GetMethod("Add", new CType[] { typeof(int), typeof(int) });
            // The binder's ChangeType turns "2" and "3" into ints under the invariant culture, and
            // Add returns 5.
            Assert.Equal(5, addNumbers.Invoke(sample, BindingFlags.InvokeMethod, binder, new object[] { "2", "3" }, CultureInfo.InvariantCulture));
            SampleType.GetField("Count").SetValue(sample, "8", BindingFlags.SetField, binder, CultureInfo.InvariantCulture);
            Assert.Equal(8, sample.Count);
            // The expected order is two SelectMethod calls (Add, then the constructor), one
            // SelectProperty call (Item), and three ChangeType calls (two arguments, then the
            // field value). The GetMethod call without a binder adds nothing to the list.
            Assert.Equal(new[] { "SelectMethod", "SelectMethod", "SelectProperty", "ChangeType", "ChangeType", "ChangeType" }, binder.Asked);
        }

        [Fact]
        public void DelegateGivesItsMethodAndIsCreated()
        {
            Func<int, int, int> add = new Sample().Add;
            // GetMethod on the delegate must return the library's MethodInfo for Add.
            MethodInfo method = add.GetMethod();

            // The delegate is bound to a new Sample, and calling it with 2 and 3 gives 5.
            var made = (Func<int, int, int>)CDelegate.CreateDelegate(typeof(Func<int, int, int>), new Sample(), method);

            Assert.Equal("Add", method.Name);
            Assert.Equal(5, made(2, 3));
        }

        [Fact]
        public void MarshalSizesAnObjectAndAType()
        {
            // A boxed int measures 4 bytes and a long 8.
            Assert.Equal(4, Marshal.SizeOf((object)7));
            Assert.Equal(8, Marshal.SizeOf(typeof(long)));
        }

        [Fact]
        public void AssemblyAttributeClassesGiveBackWhatTheyWereBuiltWith()
        {
            Assert.Equal("company", new AssemblyCompanyAttribute("company").Company);
            Assert.Equal("configuration", new AssemblyConfigurationAttribute("configuration").Configuration);
            Assert.Equal("copyright", new AssemblyCopyrightAttribute("copyright").Copyright);
            Assert.Equal("culture", new AssemblyCultureAttribute("culture").Culture);
            Assert.Equal("alias", new AssemblyDefaultAliasAttribute("alias").DefaultAlias);
            Assert.True(new AssemblyDelaySignAttribute(true).DelaySign);
            Assert.Equal("description", new AssemblyDescriptionAttribute("description").Description);
            Assert.Equal("1.0-beta", new AssemblyInformationalVersionAttribute("1.0-beta").InformationalVersion);
            Assert.Equal("key.snk", new AssemblyKeyFileAttribute("key.snk").KeyFile);
            Assert.Equal("key", new AssemblyKeyNameAttribute("key").KeyName);
            Assert.Equal("product", new AssemblyProductAttribute("product").Product);
            Assert.Equal("title", new AssemblyTitleAttribute("title").Title);
            Assert.Equal("trademark", new AssemblyTrademarkAttribute("trademark").Trademark);
            Assert.Equal("1.2.3.4", new AssemblyVersionAttribute("1.2.3.4").Version);
            // AlgorithmId comes back as uint, so the enum is cast before comparing.
            Assert.Equal((uint)AssemblyHashAlgorithm.SHA1, new AssemblyAlgorithmIdAttribute(AssemblyHashAlgorithm.SHA1).AlgorithmId);
            Assert.Equal((int)AssemblyNameFlags.Retargetable, new AssemblyFlagsAttribute(AssemblyNameFlags.Retargetable).AssemblyFlags);
            Assert.Equal("Item", new DefaultMemberAttribute("Item").MemberName);
        }

        /// <summary>Picks the candidate whose first parameter is a string, or else the first.</summary>
        private class StringFirstBinder : Binder
        {
            /// <summary>
            /// Holds the name of each override call, in the order the calls arrive.
            /// </summary>
            public readonly List<string> Asked = new List<string>();

            public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, CType[] types, ParameterModifier[] modifiers)
            {
                Asked.Add("SelectMethod");
                // Every candidate's first parameter is read, so each candidate needs at least one
                // parameter. An empty match throws at match[0].
                return match.FirstOrDefault(m => m.GetParameters()[0].ParameterType.Equals(typeof(string))) ?? match[0];
            }

            public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, CType returnType, CType[] indexes, ParameterModifier[] modifiers)
            {
                Asked.Add("SelectProperty");
                return match[0];
            }

            public override object ChangeType(object value, CType type, CultureInfo culture)
            {
                Asked.Add("ChangeType");
                // A CType is passed where Convert.ChangeType takes a System.Type. For example, "8"
                // with int and the invariant culture becomes 8.
                return Convert.ChangeType(value, type, culture);
            }

            public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
            {
                // This throws NotSupportedException, so a test that reached this method would
                // fail.
                throw new NotSupportedException();
            }

            public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state)
            {
                throw new NotSupportedException();
            }

            public override void ReorderArgumentArray(ref object[] args, object state)
            {
            }
        }
    }
}
