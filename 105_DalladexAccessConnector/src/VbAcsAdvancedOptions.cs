/*
 * COM-visible wrapper exposing two flags of one held AcsAdvancedOptions, which starts as a new
 * default object and can be replaced by a copy or reloaded from XML.
 */
using System.Runtime.InteropServices;
using Dalladex.AccessConnector.Base;

namespace Dalladex.AccessConnector
{
  [Guid("958F4F7F-BBE8-443B-A1C8-2998E8F9DDB0")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class VbAcsAdvancedOptions:IVbAcsAdvancedOptions
  {
    private AcsAdvancedOptions _advancedOptions;

    public VbAcsAdvancedOptions()
    {
      _advancedOptions = new AcsAdvancedOptions();
    }

    public void SetAdvancedOptions(AcsAdvancedOptions advancedOptions)
    {
      _advancedOptions = advancedOptions.DeepClone();
    }

    public bool UpdateUserWhenEditing
    {
      set { _advancedOptions.UpdateUserWhenEditing = value; }
      // Getters report false when no options object is held; setters write straight through.
      get { return _advancedOptions!=null && _advancedOptions.UpdateUserWhenEditing; }
    }

    public bool DeleteUserOnDeactive
    {
      set { _advancedOptions.DeleteOnDeactivate = value; }
      get { return _advancedOptions != null && _advancedOptions.DeleteOnDeactivate; }
    }


    public void Readobject(string buffer)
    {
      // A null or empty buffer resets to defaults; otherwise the held object reads the XML itself.
      if (string.IsNullOrEmpty(buffer))
      {
        _advancedOptions=new AcsAdvancedOptions();
        return;
      }
      _advancedOptions.ReadXml(buffer);
    }
  }
}
