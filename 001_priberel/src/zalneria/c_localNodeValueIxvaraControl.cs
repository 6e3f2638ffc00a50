using priberel.Controls;

namespace zalneria {
    /// <summary>
    /// Exposes a panel control or a system variable as a node value; mType records which
    /// of the two sources is set, and the other field stays null.
    /// </summary>
    public class c_localNodeValueIxvaraControl : c_localNodeValueString {
        private Type                    mType;
        private IxvaraControl             mIxvaraControl;
        private SharedLibrary.Code.SystemVariable mSystemVariable;
        //---------------------------------------
        public c_localNodeValueIxvaraControl(string name, string unit, IxvaraControl ixvaraControl, int address) :
            base(name, unit, ixvaraControl.Properties.MinValue, ixvaraControl.Properties.MaxValue, address) {
            // The base constructor has already taken the range from the control's properties.
            // Levers and buttons then get their maximum reset to 1, and the minimum is left as
            // passed.
            if (ixvaraControl.Properties.ObjectType == SharedLibrary.Code.ObjectTypes.OUT_LEVER ||
                ixvaraControl.Properties.ObjectType == SharedLibrary.Code.ObjectTypes.OUT_BUTTON) {
                mMax = 1;
            }
            mIxvaraControl	= ixvaraControl;
            mSystemVariable = null;
            mType           = Type.IxvaraControl;
        }
        //---------------------------------------
        public c_localNodeValueIxvaraControl(string name, string unit, SharedLibrary.Code.SystemVariable systemVariable, int min, int max, int address) :
            base(name, unit, min, max, address) {
            mSystemVariable = systemVariable;
            mIxvaraControl    = null;
            mType           = Type.SystemVariable;
        }
        //---------------------------------------
        public enum Type {
            IxvaraControl,
            SystemVariable
        }

        //------------------------------ Properties -------------------------------

        public override int Value {
            // There is no setter, so the value can only be read through this property.
            get { return mValue; }
        }
        public override string ValueString {
            get { return mValueStr;}
        }
        // A value written through the port reaches the control (a text field takes the text);
        // the control's own writes find it equal and stop there.
        public override void setValue(object value) {
            base.setValue(value);
            if (mIxvaraControl != null && value != null) {
                if (mIxvaraControl.Properties.ObjectType == SharedLibrary.Code.Properties.ObjectType.TextField)
                    mIxvaraControl.Text = mValueStr;
                else if (!value.Equals(mIxvaraControl.Value))
                    mIxvaraControl.Value = mValue;
            }
        }
    }
}
