/*
 * Unit initializer for the main window's unit. It forces the runtime-support, business-object,
 * key-generation and people-form units to initialize first, in that order, and only then runs this
 * unit's empty body.
 */
namespace untMain {
    using untBusinessObjects;
    using untGenerateKeys;
    using untPeopleForm;
    using untPhoneForm;
    using System.Windows.Forms;
    using FernandoVM.XPrevail;
    using Borland.Delphi.System;

	public class Unit {
		static Unit() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untBusinessObjects.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untGenerateKeys.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untPeopleForm.Unit).TypeHandle);
			untMain();
		}

		public static void untMain() {
		}
	}
}
