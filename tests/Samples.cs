/*
 * Provides the fixture types that RuleTests reflects over. Marker is placed on the assembly,
 * module, type, property, return value and parameter, and the assembly also black-lists
 * IgnoreCase. Sample offers fields, overloads, a generic method, an indexer, an event and a nested
 * type. Four ClassBlackList classes and Guarded carry one black-list option each, and Internal
 * sits in a namespace the tests expect to be refused.
 */
using System;
using System.Collections.Generic;
using Crestron.SandboxCustomAttributes;
using Crestron.SimplSharp.Reflection;

[assembly: ReflectionTests.Marker("assembly")]
[module: ReflectionTests.Marker("module")]
[assembly: BindingFlagsBlackList(BindingFlags.IgnoreCase)]

namespace ReflectionTests
{
    /// <summary>
    /// AttributeTargets.All lets the one attribute mark each kind of target used in this file.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class MarkerAttribute : Attribute
    {
        public MarkerAttribute(string where)
        {
            Where = where;
        }

        public string Where { get; private set; }
    }

    public interface IGreeter
    {
        string Greet(string name);
    }

    public class Base
    {
    }

    [Marker("type")]
    public class Sample : Base, IGreeter
    {
        public int Count;
        /// <summary>
        /// The indexer reads straight from this dictionary, so a getter call with a key that was
        /// never set throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, int> _items = new Dictionary<string, int>();

        public Sample()
        {
        }

        public Sample(int count)
        {
            Count = count;
        }

        [Marker("property")]
        public string Name { get; set; }

        public int this[string key]
        {
            get { return _items[key]; }
            set { _items[key] = value; }
        }

        public event EventHandler Changed;

        public void RaiseChanged()
        {
            // Changed is null when there are no subscribers, so raising it without this check
            // would throw.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// This overload and the string one share a name, which makes a lookup by name alone
        /// ambiguous.
        /// </summary>
        public int Add(int a, int b)
        {
            return a + b;
        }

        public string Add(string a, string b)
        {
            return a + b;
        }

        public T Echo<T>(T value)
        {
            return value;
        }

        /// <summary>
        /// The return: target puts Marker on the return value, not on the method.
        /// </summary>
        [return: Marker("return")]
        public string Greet([Marker("parameter")] string name = "world")
        {
            return "hello " + name;
        }

        public void Fail()
        {
            throw new InvalidOperationException("failed");
        }

        public class Inner
        {
        }
    }

    [ClassBlackList(BlackListOptions.None)]
    public class ClassNone
    {
    }

    [ClassBlackList(BlackListOptions.Both)]
    public class ClassBoth
    {
    }

    [ClassBlackList(BlackListOptions.DmpsControl)]
    public class ClassDmpsControl
    {
    }

    [ClassBlackList(BlackListOptions.XpanelControl)]
    public class ClassXpanelControl
    {
    }

    /// <summary>
    /// Each constructor and method carries a different option, and the method names equal the
    /// option names, so tests can map an option straight to a member.
    /// </summary>
    public class Guarded
    {
        [ConstructorBlackList(BlackListOptions.None)]
        public Guarded(int value) { }

        [ConstructorBlackList(BlackListOptions.Both)]
        public Guarded(string value) { }

        [ConstructorBlackList(BlackListOptions.DmpsControl)]
        public Guarded(double value) { }

        [ConstructorBlackList(BlackListOptions.XpanelControl)]
        public Guarded(bool value) { }

        [MethodbaseBlackList(BlackListOptions.None)]
        public void None() { }

        [MethodbaseBlackList(BlackListOptions.Both)]
        public void Both() { }

        [MethodbaseBlackList(BlackListOptions.DmpsControl)]
        public void DmpsControl() { }

        [MethodbaseBlackList(BlackListOptions.XpanelControl)]
        public void XpanelControl() { }
    }
}

namespace Crestron.SimplSharpProInternal
{
    /// <summary>
    /// An empty type whose only role is its namespace, which the tests expect the library to
    /// refuse.
    /// </summary>
    public class Internal
    {
    }
}
