/*
 * Unit initializer that first forces the shared runtime-support class to initialize, then runs an
 * empty unit body.
 */
namespace untBusinessObjects {
    using System;
    using Borland.Delphi.System;

	public class Unit {
		static Unit() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			untBusinessObjects();
		}

		public static void untBusinessObjects() {
		}
	}

	#region Type Declarations

	#endregion
}
