using System;
using System.DirectoryServices;
using System.Text;
using SyneRa.Exceptions;

namespace SyneRa.Extensions {
  public static class ActiveDirectoryExtension
  {
    #region Active Directory Extension
    #region Public Methods
    /// <summary>
    /// Gets the value of the specified property.
    /// </summary>
    /// <param name="collection">Collection.</param>
    /// <param name="propertyName">Property to search for.</param>
    /// <returns>Returns the value of the specified property.</returns>
    public static string GetPropertyValue(this ResultPropertyCollection collection, string propertyName)
    {
      {
        // Any failure here is logged with the full property set before falling back to an empty
        // string.
        try
        {
          /* If the first layer of the value is set to empty, 
           * return a zero-length empty string. */
          ResultPropertyValueCollection value = collection[propertyName];
          if (value == null) return string.Empty;
          if (value.Count == 0) return string.Empty;
          object val = value[0];
          if (val == null) return string.Empty;
          // This check comes after the lookup, so a null name reaches the indexer first and lands
          // in the catch.
          if (string.IsNullOrEmpty(propertyName)) return string.Empty;
          return val.ToString();
        }
        catch (Exception ex)
        {
          // The extra properties are attached before the handler decides whether to rethrow, so
          // they travel with the exception.
          collection.AddGetPropertyValueExceptionItems(propertyName, ex);
          if (ex.HandleException()) throw;
          return string.Empty;
        }
      }
    }
    #endregion

    #region Helper Methods
    /// <summary>
    /// Adds the get property value exception items.
    /// </summary>
    /// <param name="collection">The collection.</param>
    /// <param name="propertyName">Name of the propeerty.</param>
    /// <param name="exception">The exception.</param>
    private static void AddGetPropertyValueExceptionItems(this ResultPropertyCollection collection,
     string propertyName, Exception exception)
    {
      try
      {
        // No property dump is possible without a collection, so the exception is left unchanged.
        if (collection == null) return;
        if (!string.IsNullOrEmpty(propertyName))
        {
          exception.AddExtendedProperty("propertyName", propertyName);
          // With an empty name this branch is skipped, so the indexer is never called with a null
          // key.
          if (collection[propertyName].Count > 0)
            exception.AddExtendedProperty(propertyName, collection[propertyName][0].ToString());
          else
            exception.AddExtendedProperty(propertyName,
              propertyName + " is NULL");
        }
        else
          exception.AddExtendedProperty("propertyName", "propertyName is NULL");
        // Every property in the result is copied onto the exception, one entry per value.
        foreach (System.Collections.DictionaryEntry child in collection)
        {
          foreach (object childValue in ((ResultPropertyValueCollection)child.Value))
          {
            var valueType = childValue.GetType().ToString();
            // Byte arrays are decoded as ASCII text so they show as readable strings instead of
            // the type name.
            if (valueType == "System.Byte[]")
            {
              var item = Encoding.ASCII.GetString((byte[])childValue);
              exception.AddExtendedProperty(child.Key.ToString(), item);
            }
            else
              exception.AddExtendedProperty(child.Key.ToString(), childValue.ToString());
          }
        }
      }
      catch (Exception ex)
      {
        // A failure while gathering diagnostics must not hide the original exception unless the
        // handler asks for a rethrow.
        if (ex.HandleException()) throw;
      }
    }
    #endregion
    #endregion
  }
}
