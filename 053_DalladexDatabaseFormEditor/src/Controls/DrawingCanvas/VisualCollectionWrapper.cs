/*
 * Wraps a WPF VisualCollection so that changes to it can be observed. Every mutating method
 * changes the inner collection first, then raises PropertyChanged for Count and a
 * CollectionChanged event that describes the change, so handlers already see the new contents.
 * Count, the indexer and enumeration read straight from the inner collection, so the wrapper keeps
 * no copy of its own that could drift out of step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas
{
	public class VisualCollectionWrapper : INotifyCollectionChanged
		, INotifyPropertyChanged
		, ICollection<Visual>
		, IEnumerable
	{
		/// <summary>
		/// Holds every item; the wrapper itself only adds change notification on top of it.
		/// </summary>
		private readonly VisualCollection _list;

		public VisualCollectionWrapper(VisualCollection list)
		{
			this._list = list;
		}

		#region Events

		/// <summary>
		/// Backing delegate for CollectionChanged; Replace invokes it directly instead of going
		/// through an OnCollectionChanged overload.
		/// </summary>
		private event NotifyCollectionChangedEventHandler _collectionChanged;

		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add { this._collectionChanged += value; }
			remove { this._collectionChanged -= value; }
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action)
		{
			if (this._collectionChanged != null)
				this._collectionChanged(this, new NotifyCollectionChangedEventArgs(action));
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action, Visual item, int index)
		{
			if (this._collectionChanged != null)
				this._collectionChanged(this, new NotifyCollectionChangedEventArgs(action, item, index));
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action, VisualCollection itemlist)
		{
			if (this._collectionChanged != null)
				this._collectionChanged(this, new NotifyCollectionChangedEventArgs(action, itemlist));
		}

		#endregion

		#region ICollection<Visual> Members

		public void Add(Visual obj)
		{
			this._list.Add(obj);
			this.OnPropertyChanged(() => this.Count);
			// The index is looked up after the add, so the event reports where the item actually
			// landed, normally Count - 1.
			this.OnCollectionChanged(NotifyCollectionChangedAction.Add, obj, this._list.IndexOf(obj));
		}

		public void Insert(int index, Visual obj)
		{
			this._list.Insert(index, obj);
			this.OnPropertyChanged(() => this.Count);
			this.OnCollectionChanged(NotifyCollectionChangedAction.Add, obj, index);
		}

		public void RemoveAt(int index)
		{
			// The element is read before removal because the Remove event has to carry the removed
			// item along with its old index.
			Visual element = this._list[index];
			this._list.RemoveAt(index);
			this.OnPropertyChanged(() => this.Count);
			this.OnCollectionChanged(NotifyCollectionChangedAction.Remove, element, index);
		}

		public int IndexOf(Visual obj) //only in our implementation
		{
			return this._list.IndexOf(obj);
		}

		public void CopyTo(Visual[] array, int arrayIndex)
		{
			throw new NotSupportedException();
		}

		public bool Remove(Visual obj)
		{
			int index = this._list.IndexOf(obj);
			this._list.RemoveAt(index);
			this.OnPropertyChanged(() => this.Count);
			this.OnCollectionChanged(NotifyCollectionChangedAction.Remove, obj, index);
			return true;
		}

		public void Clear()
		{
			this._list.Clear();
			this.OnPropertyChanged(() => this.Count);
			// A Reset carries no items, and the single-argument event constructor is the one that
			// accepts the Reset action.
			this.OnCollectionChanged(NotifyCollectionChangedAction.Reset);
		}

		public bool Contains(Visual item)
		{
			return this._list.Contains(item);
		}

		public bool IsReadOnly
		{
			//_list is readonly
			get { return false; }
		}

		/// <summary>
		/// Inserts the new item at index, which pushes the old one to index + 1, then removes it.
		/// For example, with index 2 the new item sits at 2, the old one at 3, and RemoveAt(3)
		/// drops it. Count does not change, so no PropertyChanged is raised, and a single Replace
		/// event carries both items.
		/// </summary>
		public void Replace(Visual obj, int index)
		{
			Visual oldItem = this._list[index];
			this._list.Insert(index, obj);
			this._list.RemoveAt(index + 1);
			if (this._collectionChanged != null)
				this._collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, obj, oldItem, index));
		}

		//This is the important part of this class, the public access to the internal Listelements
		//by count and index

		public int Count
		{
			get { return this._list.Count; }
		}

		public Visual this[int index]
		{
			get { return this._list[index]; }
		}

		#endregion

		public IEnumerator<Visual> GetEnumerator()
		{
			// Yields each visual in the inner collection's order; the non-generic version below
			// hands out the inner enumerator directly.
			foreach (Visual s in this._list)
				yield return s;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._list.GetEnumerator();
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		//use one of these functions to raise the event
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}

		/// <summary>
		/// Takes a lambda such as () =&gt; this.Count and raises the event with the member name,
		/// here "Count". A body that is not a plain member access raises nothing.
		/// </summary>
		private void OnPropertyChanged<T>(Expression<Func<T>> property)
		{
			if (this.PropertyChanged != null)
			{
				var memberExpression = property.Body as MemberExpression;
				if (memberExpression != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs(memberExpression.Member.Name));
				}
			}
		}
		#endregion
	}
}
