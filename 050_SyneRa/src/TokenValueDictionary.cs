using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace SyneRa
{
	//-----------------------------------------------------
	/// <summary>
	/// A class that supports copy and clone semantics for a Dictionary<string, string>. The
	/// base class is a strongly typed Dictionary so that the Keys and Values are strings. By
	/// providing methods that support copy and clone semantics, this class allows a means for
	/// encapsulating the Dictionary and performing operations without the consumer of this 
	/// class having to know about the base class's implementation.
	/// Also, by providing COM integration ability, this class can be used in an
	/// environment that is not the .NET Framework and allows us to utilize our largely tested
	/// object in a limited environment without having to reimplement our proven functionality.
	/// </summary>
	[
		Guid("7CA621B0-E79D-4C58-BBE5-0A11D2304882"),
		ClassInterface( ClassInterfaceType.None ),
		ComVisible( true )
	]
	public class TokenValueDictionary : Dictionary<string, string>, IVb6TokenValueDictionary
	{
		#region Constructors

		/// <summary>
		/// Base Constructor.
		/// </summary>
		public TokenValueDictionary()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the TokenValueDictionary class that contains elements copied from
		/// the specified IDictionary and uses the default equality comparer for the key type.
		/// </summary>
		/// <param name="dictionary"> The IDictionary whose elements are copied to the new TokenValueDictionary. </param>
		public TokenValueDictionary(IDictionary<string, string> dictionary)
			: base(dictionary)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TokenValueDictionary class that is empty and uses the
		/// specified IEqualityComparer.
		/// </summary>
		/// <param name="comparer"> The IEqualityComparer implementation to use when comparing keys, or null to use the
		/// default EqualityComparer for the type of the key. </param>
		public TokenValueDictionary(IEqualityComparer<string> comparer)
			: base(comparer)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TokenValueDictionary class that is empty, has the specified
		/// initial capacity, and uses the default equality comparer for the key type.
		/// </summary>
		/// <param name="capacity"> The dictionary's initial capacity. </param>
		public TokenValueDictionary(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TokenValueDictionary class that contains elements copied from
		/// the specified IDictionary and uses the specified IEqualityComparer.
		/// </summary>
		/// <param name="dictionary"> The IDictionary whose elements are copied to the new TokenValueDictionary. </param>
		/// <param name="comparer"> The IEqualityComparer implementation to use when comparing keys, or null to use the 
		/// defualt EqualityComparer for the type of the key. </param>
		public TokenValueDictionary(IDictionary<string, string> dictionary, IEqualityComparer<string> comparer)
			: base(dictionary, comparer)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TokenValueDictionary class that is empty, has the
		/// specified initial capacity, and uses the specified IEqualityComparer.
		/// </summary>
		/// <param name="capacity"> The dictionary's initial capacity. </param>
		/// <param name="comparer"> The IEqualityComparer implementation to use when comparing keys, or null to use the 
		/// default EqualityComparer for the type of the key. </param>
		public TokenValueDictionary(int capacity, IEqualityComparer<string> comparer)
			: base(capacity, comparer)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TokenValueDictionary class that is serializable with the
		/// specified SerializationInfo and StreamingContext.
		/// </summary>
		/// <param name="info"> A SerializationInfo object containing the information required to serialize the 
		/// dictionary. </param>
		/// <param name="context"> A StreamingContext structure containing the source and destination of the 
		/// serialized stream associated with the dictionary. </param>
		public TokenValueDictionary(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// To allow the base class functionality of this class to remain intact however,
		/// define a flag that enables this class to treat itself as one that will not allow
		/// duplicate tokens (Keys).
		/// </summary>
		private bool AllowDuplicateEntries { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// This method adds entries from the Vb6TokenValueDictionary sent as
		/// a parameter to this object.
		/// </summary>
		/// <param name="tokenValueDictionary"> The TokenValueDictionary to append to this object. </param>
		/// COM Visible.
		public void Concat(TokenValueDictionary tokenValueDictionary)
		{
			// Each pair goes through Add, so a token that already exists here keeps its current
			// value and the incoming value is dropped. A null argument throws before anything is
			// added.
			foreach (KeyValuePair<string, string> pair in tokenValueDictionary)
			{
				AddTokenValuePair(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Adds a key value pair of the specified key and value if the key does not already exist in the dictionary.
		/// </summary>
		/// <param name="key"> The key where the specified value will be added. </param>
		/// <param name="value"> The new value to be added if the specified key does not already exist. If the key
		/// does exist the value will not be added. </param>
		public new void Add(string key, string value)
		{
			// An existing token keeps its value on this path; only the three-argument overload
			// with replace set to true overwrites. A null key throws ArgumentNullException from
			// ContainsKey.
			if(AllowDuplicateEntries)
			{
				Add(key, value, false);
			}
			else
			{
				if(ContainsKey(key)) return;

				Add(key, value, false);
			}
		}

		/// <summary>
		/// Adds a key value pair of the specified key and value if the key does not already exist in the dictionary;
		/// otherwise, replaces the key if the replace flag is set to true.
		/// </summary>
		/// <param name="key"> The key where the specified value will be added. </param>
		/// <param name="value"> The new value to be used if the key needs to be replaced. </param>
		/// <param name="replace"> A flag to indicate if the key should be replaced. </param>
		public void Add(string key, string value, bool replace)
		{
			// Checking first means base.Add never sees a duplicate, so this overload never throws
			// for an existing key. With replace false, the call changes nothing.
			if(!ContainsKey(key))
			{
				base.Add(key, value);
			}
			else if(replace)
			{
				// The indexer overwrites the value in place, and the entry count stays the same.
				this[key] = value;
			}
		}

        /// <summary>
		/// Removes all keys and values from the Dictionary.
		/// </summary>
		public new void Clear()
        {
            // This hides Dictionary.Clear rather than overriding it, so a caller holding the
            // object as Dictionary<string, string> reaches the base method directly. The result is
            // the same either way, and the same holds for the other members declared with new
            // below.
            base.Clear();
        }

		/// <summary>
		/// Determines whether the List contains the specified token.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns></returns>
		public bool ContainsToken(string token)
		{
			return ContainsKey(token);
		}

		/// <summary>
		/// Determines whether the List contains the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public new bool ContainsValue(string value)
		{
			return base.ContainsValue(value);
		}

		/// <summary>
		/// Determines whether the specified object is equal to this instance.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public new bool Equals(object obj)
		{
			// Dictionary does not override Equals, so this is reference equality: two instances
			// with the same pairs are not equal. DoesTokenValueDictionaryExist compares contents.
			return base.Equals(obj);
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns></returns>
		public new Dictionary<string, string>.Enumerator GetEnumerator()
		{
			// The dictionary must not change while this enumerator is in use, or the next MoveNext
			// throws InvalidOperationException.
			return (base.GetEnumerator());
		}

		/// <summary>
		/// Creates a shallow copy of the current base.
		/// </summary>
		/// <returns></returns>
		public new object MemberwiseClone()
		{
			// The copy's fields point at the same internal arrays as this instance, so it is not
			// an independent dictionary. The IDictionary constructor builds a separate one.
			return (base.MemberwiseClone());
		}

		/// <summary>
		/// Implements the System.Collections.Generic.IDictionary<TKey, TValue> interface and raises the deserialization event when the deserialization is complete.
		/// </summary>
		/// <param name="sender">The Source of the deserialization event.</param>
		public new void OnDeserialization(object sender)
		{
			// A dictionary built by the serialization constructor has no entries until this runs.
			base.OnDeserialization(sender);
		}

		/// <summary>
		/// Removes a given key and its value from the dictionary.
		/// </summary>
		/// <param name="key"> The key whose value will be removed. </param>
		public new bool Remove(string key)
		{
			// base.Remove would also return false for a missing key. A null key throws from
			// ContainsKey.
			return ContainsKey(key) && base.Remove(key);
		}

		/// <summary>
		/// Returns a string that represents the current TokenValueDictionary.
		/// </summary>
		/// <returns></returns>
		public new string ToString()
		{
			// Dictionary does not override ToString, so this gives the type name, not the pairs.
			return base.ToString();
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		/// <param name="key"> The key of the value to get. </param>
		/// <param name="value"> The value associated with the key, if found. </param>
		/// <returns></returns>
		public new bool TryGetValue(string key, out string value)
		{
			return base.TryGetValue(key, out value);
		}

		/// <summary>
		/// This method gets the dictionary's entries as a List of
		/// <see cref="System.Collections.Generic.KeyValuePair<string, object>"/>.
		/// In this method, the values are objects that can be derived from the
		/// Token/Value pairs found in the dictionary. This becomes necessary
		/// when the caller knows that these Token/Value pairs are to be used as
		/// insert values for a database query, and the caller is interested in
		/// building an object that retains the value semantics of the individual
		/// COLUMN_DATA fields.
		/// </summary>
		/// <returns>
		/// The Token/Value pairs converted into a List of <see cref="System.Collections.Generic.KeyValuePair<string, object>"/>.
		/// </returns>
		public List<KeyValuePair<string, object>> ToKeyValuePairList()
		{
			// Values stay as the stored strings; only the overload taking a DataColumnCollection
			// converts them to column types. Pair order follows the dictionary's enumeration
			// order.
			var returnList = new System.Collections.Generic.List<KeyValuePair<string, object>>();
			foreach(var key in Keys)
			{
				// GetValueForToken turns an empty-string key into string.Empty whatever is stored
				// under it. Other keys yield their stored value, null included.
				returnList.Add(new KeyValuePair<string, object>(key, GetValueForToken(key)));
			}

			return returnList;
		}

        /// <summary>
        /// Gets the dictionary's entries as a List of
        /// <see cref="System.Collections.Generic.KeyValuePair{string, object}"/>.
        /// In this method, the values are objects that can be derived from the
        /// Token/Value pairs found in the dictionary. This becomes necessary
        /// when the caller knows that these Token/Value pairs are to be used as
        /// insert values for a database query, and the caller is interested in
        /// building an object that retains the value semantics of the individual
        /// COLUMN_DATA fields.
        /// </summary>
        /// <param name="databaseColumns">
        /// The columns of the target table in the database.  Can be used to determine
        /// the underlying data type of the columns of the target table in the database.
        /// </param>
        /// <returns>
        /// The Token/Value pairs converted into a List of <see cref="System.Collections.Generic.KeyValuePair{string, object}"/>.
        /// </returns>
        public List<KeyValuePair<string, object>> ToKeyValuePairList(System.Data.DataColumnCollection databaseColumns)
		{
            // A conversion failure for any single pair abandons the whole list, so the caller
            // never gets a partial list.
            try
            {
                // No columns gives null rather than an empty list, so callers must test for null.
                if (databaseColumns == null || databaseColumns.Count < 1)
                {
                    return null;
                }

                var returnList = new List<KeyValuePair<string, object>>();

                foreach (var pair in this)
                {
                    // The name lookup returns null for an unknown column, so tokens with no
                    // matching column are silently left out.
                    var column = databaseColumns[pair.Key];
                    if (column != null)
                    {
                        if (column.DataType == typeof(byte[]))
                        {
                            // With a column of type "BLOB", add it only if it is of size
                            // zero to clear out the template's version of BLOB data.
                            if (string.IsNullOrEmpty(pair.Value))
                            {
                                returnList.Add(new KeyValuePair<string, object>(pair.Key, new byte[0]));
                            }
                        }
                        else
                        {
                            // ConvertFromString parses numeric and date types with the current
                            // culture, so the same text can parse differently under different
                            // regional settings. Text the converter rejects throws and ends in the
                            // catch below.
                            var val = TypeDescriptor.GetConverter(
                                column.DataType).ConvertFromString(pair.Value);
                            returnList.Add(new KeyValuePair<string, object>(pair.Key, val));
                        }
                    }
                }

                return returnList;
            }
            catch (Exception ex)
            {
                // A failed conversion and an empty column set both reach the caller as null.
                ex.HandleException();

                return null;
            }
		}

		/// <summary>
		/// Adds the token value pair.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public bool AddTokenValuePair(string token, string value)
		{
			// Returns true even when the token already existed and nothing changed.
			Add(token, value);

			return true;
		}

		/// <summary>
		/// Clears the dictionary.
		/// </summary>
		/// <returns></returns>
		public bool ClearDictionary()
		{
			Clear();

			return true;
		}

		/// <summary>
		/// Does the token exist.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns></returns>
		public bool DoesTokenExist(string token)
		{
			return ContainsKey(token);
		}

		/// <summary>
		/// Given a TokenValueDictionary, does this object contain the
		/// indicated TokenValueDictionary.
		/// </summary>
		/// <param name="tokenValueDictionary">The token value dictionary.</param>
		/// <returns></returns>
		public bool DoesTokenValueDictionaryExist(IVb6TokenValueDictionary tokenValueDictionary)
		{
			// A null or empty argument counts as contained.
			if(tokenValueDictionary == null ||
			   tokenValueDictionary.GetNumberOfEntries() < 1)
			{
				return true;
			}

			// Tokens are unique here, so a larger argument can never be a subset.
			if(Count < tokenValueDictionary.GetNumberOfEntries()) return false;

			try
			{
				foreach(string token in tokenValueDictionary.GetTokens(false))
				{
					if(!ContainsKey(token)) return false;

					// Values must match ordinally, so case or culture never makes two different
					// values equal. The tokens themselves are matched with this dictionary's key
					// comparer.
					if(String.CompareOrdinal(this[token],
						 tokenValueDictionary.GetValueForToken(token)) != 0) return false;
				}

				return true;
			}
			catch(Exception)
			{
				// Any exception, such as a null token from the argument, reports not contained.
				return false;
			}
		}

		/// <summary>
		/// Gets the allow duplicate tokens.
		/// </summary>
		/// <returns></returns>
		public bool GetAllowDuplicateTokens()
		{
			return AllowDuplicateEntries;
		}

		/// <summary>
		/// Gets the number of entries.
		/// </summary>
		/// <returns></returns>
		public int GetNumberOfEntries()
		{
			return Count;
		}

		/// <summary>
		/// Gets the sublist for tokens.
		/// </summary>
		/// <param name="tokens">The tokens.</param>
		/// <returns></returns>
		public IVb6TokenValueDictionary GetSublistForTokens(string[] tokens)
		{
			// A null array gives null, and an empty array gives an empty dictionary.
			if(tokens == null || tokens.Length < 0)
			{
				return null;
			}

			try
			{
				// The result uses the default comparer and the default duplicate setting, not this
				// instance's. Tokens not found are skipped, and a repeated token is added once. A
				// null token throws, and the whole call then returns null.
				var returnList = new TokenValueDictionary();
				foreach(var token in tokens)
				{
					if(ContainsKey(token))
					{
						returnList.Add(token, this[token]);
					}
				}

				return returnList;
			}
			catch(Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the token at index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public string GetTokenAtIndex(int index)
		{
			// Index positions follow the Keys enumeration order, which Dictionary does not define
			// and which removals can change. Each call copies every key, so visiting all n indexes
			// costs O(n²). An index outside 0 to Count - 1 gives string.Empty.
			if(index < 0 || index >= Count)
			{
				return string.Empty;
			}

			return (string)Keys.ToArray()[index];
		}

		/// <summary>
		/// Gets the tokens.
		/// </summary>
		/// <param name="onlyGetTokensWithValues">if set to <c>true</c> [only get tokens with values].</param>
		/// <returns></returns>
		public string[] GetTokens(bool onlyGetTokensWithValues)
		{
			// The array is a snapshot, so later changes to the dictionary do not show in it. A null
			// or empty value counts as no value, as in RemoveNullValuePairs.
			return onlyGetTokensWithValues ? Keys.Where(key => !string.IsNullOrEmpty(this[key])).ToArray() : Keys.ToArray();
		}

		/// <summary>
		/// Gets the value at index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public string GetValueAtIndex(int index)
		{
			// Values enumerate in the same order as Keys, so one index here and in GetTokenAtIndex
			// refers to the same pair. The string.Empty returned for a bad index cannot be told
			// apart from a stored empty value.
			if(index < 0 || index >= Count)
			{
				return string.Empty;
			}

			return (string) Values.ToArray()[index];
		}

		/// <summary>
		/// Gets the value for token.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns></returns>
		public string GetValueForToken(string token)
		{
			// A missing token and a stored empty value both give string.Empty; ContainsToken tells
			// them apart. A stored null comes back as null.
			if(string.IsNullOrEmpty(token))
			{
				return string.Empty;
			}

			return ContainsKey(token) ? this[token] : string.Empty;
		}

		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <returns></returns>
		public string[] GetValues()
		{
			 return Values.ToArray();
		}

		/// <summary>
		/// Removes the null value pairs.
		/// </summary>
		/// <returns></returns>
		public bool RemoveNullValuePairs()
		{
			try
			{
				// The keys are copied first because removing entries while enumerating Keys throws
				// InvalidOperationException. Both null and empty values are removed.
				foreach(string key in Keys.ToList())
				{
					if(string.IsNullOrEmpty(this[key]))
					{
						Remove(key);
					}
				}
			}
			catch(Exception)
			{
				// Entries removed before the exception stay removed.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Removes the token value pair.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns></returns>
		public bool RemoveTokenValuePair(string token)
		{
			return Remove(token);
		}

		/// <summary>
		/// Removes the token value pair at index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public bool RemoveTokenValuePairAtIndex(int index)
		{
			// The same index rules as GetTokenAtIndex apply: the key at a given index is whatever
			// the current enumeration order puts there.
			if(index < 0 || index >= Count)
			{
				return false;
			}

			// Need to get the key associated with the index.
			var rkey = Keys.ToArray()[index];

			// And remove it.
			return Remove(rkey);
		}

		/// <summary>
		/// Sets the allow duplicate tokens.
		/// </summary>
		/// <param name="allowDuplicates">if set to <c>true</c> [allow duplicates].</param>
		public void SetAllowDuplicateTokens(bool allowDuplicates)
		{
			AllowDuplicateEntries = allowDuplicates;
		}

		/// <summary>
		/// Sets the value at index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public bool SetValueAtIndex(int index, string value)
		{
			if(index < 0 || index >= Count)
			{
				return false;
			}

			// Need to get the key associated with the index.
			var rkey = Keys.ToArray()[index];

			this[rkey] = value;

			return true;
		}

		/// <summary>
		/// Sets the value for token.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public bool SetValueForToken(string token, string value)
		{
			// Unlike the indexer, a missing token is not added and the call returns false. A null
			// token throws.
			if(!ContainsKey(token))
			{
				return false;
			}

			this[token] = value;

			return true;
		}
		#endregion Methods
	}
}
