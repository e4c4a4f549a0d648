// Stands in for XML-RPC.NET's (CookComputing.XmlRpcV2) struct, request, response, fault and member-name types.
using System;
using System.Collections;

namespace CookComputing.XmlRpc
{
    /// <summary>An XML-RPC struct: member name to value.</summary>
    public class XmlRpcStruct : Hashtable
    {
    }

    /// <summary>A method call: its name and its parameters in order.</summary>
    public class XmlRpcRequest
    {
        public string method;
        public object[] args;
    }

    /// <summary>The value a method call returned.</summary>
    public class XmlRpcResponse
    {
        public object retVal;

        public XmlRpcResponse()
        {
        }

        public XmlRpcResponse(object retVal)
        {
            this.retVal = retVal;
        }
    }

    /// <summary>A fault the server answered with.</summary>
    public class XmlRpcFaultException : Exception
    {
        public XmlRpcFaultException(int faultCode, string faultString)
            : base("Server returned a fault exception: [" + faultCode + "] " + faultString)
        {
            FaultCode = faultCode;
            FaultString = faultString;
        }

        public int FaultCode { get; }

        public string FaultString { get; }
    }

    /// <summary>What to do with a struct member that holds no value.</summary>
    public enum MappingAction
    {
        Ignore,
        Error
    }

    /// <summary>The struct member name a property or field is sent under.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlRpcMemberAttribute : Attribute
    {
        public XmlRpcMemberAttribute(string member)
        {
            Member = member;
        }

        public string Member { get; }
    }
}
