/*
 * Unit initializer for the phone form's unit. It forces the runtime-support, business-object and
 * key-generation units to initialize first, then runs its own empty body.
 */
namespace untPhoneForm {
    using untBusinessObjects;
    using untGenerateKeys;
    using System.Windows.Forms;
    using Borland.Delphi.System;

	public class Unit {
		static Unit() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untBusinessObjects.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untGenerateKeys.Unit).TypeHandle);
			untPhoneForm();
		}

		public static void untPhoneForm() {
		}
	}
}
