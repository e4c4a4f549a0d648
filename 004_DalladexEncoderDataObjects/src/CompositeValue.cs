/*
 * Handles a value that is either held directly (Fixed) or read from and written to a string
 * dictionary under FieldName (any other ValueType). Subclasses supply the conversions between T
 * and formatted text, chosen by DataType, and GetValue and SetValue route dictionary entries
 * through them. FixedString exposes the fixed value as formatted text for XML serialization, since
 * FixedValue itself is excluded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalladex.Encoder.DataObjects
{
    public enum CompositeValueType
    {
        Fixed,
        Database
    }

    public enum DataType
    {
        Hex,
        Text,
        Int16,
        Int32,
        Int64,
        UInt8,
        UInt16,
        UInt32,
        UInt64,
        Undefined,
    }

    public enum UpdateMethod
    {
        Assign,
        Append
    }

    public abstract class CompositeValue<T>
    {
        protected abstract String BytesToString(T value);
        protected abstract T StringToBytes(String value);

        protected abstract String TtoFormattedString(T value); 
        protected abstract T FormattedStringToT(String value); 
        
        public CompositeValueType ValueType { get; set; }
        
        [XmlIgnore]
        public T FixedValue { get; set; }
        
        public string FieldName { get; set; }
        
        public UpdateMethod UpdateMethod { get; set; }

        public DataType DataType { get; set; }

        /// <summary>
        /// Both the getter and the setter format with the current DataType, so DataType needs to be
        /// set before FixedString when loading, or the text is parsed under the old type.
        /// </summary>
        public string FixedString
        {
            get
            {
                return TtoFormattedString(FixedValue);
            }
            set
            {
                FixedValue = FormattedStringToT(value);
            }
        }

        public T GetValue(Dictionary<string, string> fieldValues = null)
        {
            switch (ValueType)
            {
                case CompositeValueType.Fixed:
                    return FixedValue;
                default:
                    // A missing dictionary or key gives default(T), which is null for byte[] and 0
                    // for byte.
                    if (fieldValues == null)
                        return default(T);
                    if (!(fieldValues.ContainsKey(FieldName)))
                        return default(T);
                    return FormattedStringToT(fieldValues[FieldName]);                       
            }            
        }

        public void SetValue(T value, Dictionary<string, string> fieldValues = null)
        {
            switch (ValueType)
            {
                case CompositeValueType.Fixed:
                    FixedValue = value;
                    break;
                default:
                    // Without a dictionary or a non-blank FieldName, the value is dropped
                    // silently.
                    if (fieldValues == null || string.IsNullOrWhiteSpace(FieldName))
                        break;
                    // Adding an empty entry first lets Append concatenate onto an empty string;
                    // with Append, an existing "0A" plus a Hex byte 0xFF becomes "0AFF".
                    if (!(fieldValues.ContainsKey(FieldName)))
                        fieldValues.Add(FieldName, string.Empty);                   
                    if (UpdateMethod == UpdateMethod.Assign)
                        fieldValues[FieldName] = TtoFormattedString(value);
                    else
                        fieldValues[FieldName] += TtoFormattedString(value);
                    break;                  
            }            
        }

        public abstract ArrayList GetSupportedDataTypes(); 

        public static bool IsNumericDataType(DataType dataType)
        {
            // Hex, Text and Undefined are the non-numeric types.
            return dataType == DataType.Int16 || dataType == DataType.Int32 || dataType == DataType.Int64 || dataType == DataType.UInt8 || dataType == DataType.UInt16 || dataType == DataType.UInt32 || dataType == DataType.UInt64;   
        }

        public static int HowManyBytes(DataType dataType)
        {
            if (dataType == DataType.UInt8)
                return 1;
            if (dataType == DataType.Int16 || dataType == DataType.UInt16)
                return 2;
            if (dataType == DataType.Int32 || dataType == DataType.UInt32)
                return 4;
            if (dataType == DataType.Int64 || dataType == DataType.UInt64)
                return 8;
            // Hex, Text and Undefined have no fixed width and give 0.
            return 0; 
        }   
    }
}
