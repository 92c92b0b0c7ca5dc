/*
 * Lists Thermostat's own public instance methods through the library's CType, then invokes Raise
 * by reflection on an instance whose Setpoint is 68. It then builds a fresh Thermostat with
 * Activator and writes and reads its Setpoint through PropertyInfo. Last, it converts a type from
 * the Crestron.SimplSharpProInternal namespace to CType inside a handler that prints the message
 * of any RestrictionViolationException.
 */
using System;
using Crestron.SimplSharp.Reflection;
using Activator = Crestron.SimplSharp.Reflection.Activator;

namespace Example
{
    public class Thermostat
    {
        public int Setpoint { get; set; }

        public int Raise(int by, int limit)
        {
            // Math.Min caps the sum at limit: with Setpoint 68, by 5 and limit 72, the sum is 73
            // and the result is 72.
            Setpoint = Math.Min(Setpoint + by, limit);
            return Setpoint;
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // The System.Type from typeof is assigned straight to a CType variable, so this line
            // depends on a conversion from Type to CType.
            CType thermostatType = typeof(Thermostat);
            Console.WriteLine("Public methods of " + thermostatType.FullName + ":");
            // DeclaredOnly leaves out the public methods inherited from object, so the list holds
            // get_Setpoint, set_Setpoint and Raise.
            foreach (MethodInfo method in thermostatType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                Console.WriteLine("  " + method);

            // The signature array selects the Raise overload that takes two ints.
            MethodInfo raise = thermostatType.GetMethod("Raise", new CType[] { typeof(int), typeof(int) });
            var thermostat = new Thermostat { Setpoint = 68 };
            // Invoke returns the result boxed as an object, here 72 after the cap.
            Console.WriteLine("Raise(5, 72) on a setpoint of 68 returned " + raise.Invoke(thermostat, new object[] { 5, 72 }));

            // CreateInstance uses the implicit parameterless constructor, so the new Thermostat
            // starts with Setpoint 0.
            object created = Activator.CreateInstance(thermostatType);
            PropertyInfo setpoint = thermostatType.GetProperty("Setpoint");
            // The index argument is null because Setpoint is not an indexer.
            setpoint.SetValue(created, 70, null);
            Console.WriteLine("Setpoint of a new instance, set to 70, reads back " + setpoint.GetValue(created, null));

            try
            {
                CType restricted = typeof(Crestron.SimplSharpProInternal.DeviceTable);
                Console.WriteLine("Wrapped " + restricted.FullName);
            }
            catch (RestrictionViolationException e)
            {
                Console.WriteLine("Restricted type refused: " + e.Message);
            }
        }
    }
}

namespace Crestron.SimplSharpProInternal
{
    public class DeviceTable
    {
    }
}
