/*
 * Unit initializer for the people form's unit. It forces the runtime-support, business-object,
 * key-generation and phone-form units to initialize first, in that order, and then runs this
 * unit's empty body.
 */
namespace untPeopleForm {
    using untBusinessObjects;
    using untGenerateKeys;
    using untPhoneForm;
    using System.Windows.Forms;
    using Borland.Delphi.System;

	public class Unit {
		static Unit() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untBusinessObjects.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untGenerateKeys.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untPhoneForm.Unit).TypeHandle);
			untPeopleForm();
		}

		public static void untPeopleForm() {
		}
	}
	#region Component Literals

	#endregion
}
