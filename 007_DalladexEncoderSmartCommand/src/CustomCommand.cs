using System;
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.SmartCommand
{
	/// <summary>
	/// The CustomCommand class that is saved within the database must provide a way to customize the
	/// values within the CustomCommand that is being executed
	/// 
	/// When the user executes a custom command, an instance of the CustomCommand will be created.  This
	/// instance will have all of its fields customized, and will only be executed once.  
	/// </summary>
	[Serializable]
	public abstract class CustomCommand : SmartCommand
	{
		public CompositeByte Class
		{
			get;
			set;
		}
        public CompositeByte Instruction
		{
			get;
			set;
		}
        public CompositeByte P1
		{
			get;
			set;
		}
        public CompositeByte P2
		{
			get;
			set;
		}
        public CompositeByte Lc
		{
			get;
			set;
		}
        public CompositeByte Le
		{
			get;
			set;
		}
        public CompositeByteArray Data
		{
			get;
			set;
		}

		/// <summary>
		/// Left at -1 by the parameterless constructor, so GetFamily, GetSubFamily and GetAction
		/// return -1 until the three-argument constructor is used.
		/// </summary>
		private int _family = -1; 

		private int _subFamily = -1;

		private int _action = -1;

		/// <summary>
		/// Every composite field is created here so GetApduCommand can read them without null
		/// checks.
		/// </summary>
		public CustomCommand()
		{
            Class = new CompositeByte();
		    Instruction = new CompositeByte();
		    P1 = new CompositeByte();
		    P2 = new CompositeByte();
		    Lc = new CompositeByte();
		    Le = new CompositeByte();
		    Data = new CompositeByteArray();
        }

		/// <summary>
		/// Create an instance of the CustomCommand
		/// </summary>
		/// <param name="family"></param>
		/// <param name="subfamily"></param>
		/// <param name="action"></param>
		public CustomCommand(int family, int subfamily, int action)
		{
			_family = family;
			_subFamily = subfamily;
			_action = action;
			Class = new CompositeByte();
            Instruction = new CompositeByte();
            P1 = new CompositeByte();
            P2 = new CompositeByte();
            Lc = new CompositeByte();
            Le = new CompositeByte();
            Data = new CompositeByteArray();
		}

		/// <summary>
		/// In order to save the custom command in the database, we need to specify where in the
		/// database it will be saved.  
		/// </summary>
		/// <returns></returns>
		public override int GetFamily()
		{
			return _family;
		}

		public override int GetSubFamily()
		{
			return _subFamily;
		}

		/// <summary>
		/// Every custom command shows the same sub-family caption, whatever family is passed.
		/// </summary>
		public override string GetSubFamilyDisplayName(int family)
		{
			return Localization.SubFamilyCustom;
		}

		public override int GetAction()
		{
			return _action;
		}

		public override string GetCommandName()
		{
			return Localization.DisplayCommandCustom;
		}

		/// <summary>
		/// Returning false sends this command as an APDU rather than answering it from a card
		/// attribute value.
		/// </summary>
		public override bool IsCardAttributeCommand()
		{
			return false;
		}

		public override ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
		{
		    byte[] data = null;

		    var lenAu = Lc.GetValue(fieldValues);

		    var dataAu = Data.GetValue(fieldValues);
		    // The data is sized by the Lc field, not by the data field. Both fields are read from
		    // the same fieldValues, and Lc <= 0 sends no data at all.
		    if (lenAu > 0)
		    {
		        data = new byte[lenAu];
		        if (dataAu != null)
		        {
		            // Data longer than Lc is cut to its first Lc bytes. Shorter data is
		            // right-aligned and zero-padded on the left. For example, Lc = 4 and data
		            // {0xAA, 0xBB} gives {0x00, 0x00, 0xAA, 0xBB}.
		            if (dataAu.Length == lenAu)
		                data = dataAu;
		            else if (dataAu.Length > lenAu)
		                Array.Copy(dataAu, data, lenAu);
		            else if (dataAu.Length < lenAu)
		                Array.Copy(dataAu, 0, data, lenAu - dataAu.Length, dataAu.Length);
		        }
		    }
		    return new ApduCommand(Class.GetValue(fieldValues), Instruction.GetValue(fieldValues),
		        P1.GetValue(fieldValues), P2.GetValue(fieldValues), data, Le.GetValue(fieldValues));
		}
	}
}
