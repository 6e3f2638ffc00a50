namespace zalneria {
    /// <summary>
    /// Exposes a project system variable as a node value; reading gives the variable's current
    /// value, and a value written through the port is stored in the variable.
    /// </summary>
    public class c_localNodeValueIxvaraVariable : c_localNodeValueString {
        private SharedLibrary.Code.SystemVariable mSystemVariable;
        //---------------------------------------
        public c_localNodeValueIxvaraVariable(string name, string unit, SharedLibrary.Code.SystemVariable systemVariable, int address) :
            base(name, unit, int.MinValue, int.MaxValue, address) {
            mSystemVariable = systemVariable;
        }

        //------------------------------ Properties -------------------------------

        public override int Value {
            get { return mSystemVariable.Int; }
        }
        public override string ValueString {
            get { return System.Convert.ToString(mSystemVariable.Value); }
        }
        public override void setValue(object value) {
            base.setValue(value);
            mSystemVariable.Value = value;
        }
    }
}
