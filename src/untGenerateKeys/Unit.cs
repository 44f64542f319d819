/*
 * Unit initializer that first forces the shared runtime-support class to initialize, then runs
 * this unit's empty body.
 */
namespace untGenerateKeys {
    using System;
    using untBusinessObjects;
    using Borland.Delphi.System;

	public class Unit {
		static Unit() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			untGenerateKeys();
		}

		public static void untGenerateKeys() {
		}
	}

	#region Type Declarations

	#endregion
}
