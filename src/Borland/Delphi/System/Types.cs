namespace Borland.Delphi.System {
    using global::System;

	/// <summary>
	/// The metaclass: one instance stands for one type, whose handle it keeps.
	/// </summary>
	public class a {
		protected RuntimeTypeHandle FInstanceTypeHandle;

		public a() {
		}

		public a(RuntimeTypeHandle ATypeHandle) {
			FInstanceTypeHandle = ATypeHandle;
		}

		public void SetInstanceType(RuntimeTypeHandle ATypeHandle) {
			FInstanceTypeHandle = ATypeHandle;
		}
	}

	/// <summary>
	/// Delphi's "class of TObject", for which a metaclass parameter is declared.
	/// </summary>
	public class TClass : a {
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field)]
	public class TAliasTypeAttribute : Attribute {
		public TAliasTypeAttribute(Type AAliasType) {
		}
	}

	/// <summary>
	/// Kept by Unit.FinalObject for the life of the process.
	/// </summary>
	public class TFinalObject {
	}
}
