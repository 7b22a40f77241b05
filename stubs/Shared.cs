// Stand-in for the framework that UltraTree is built on (namespace Infragistics.Shared):
// only the members the control calls, written from its callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace Infragistics.Shared
{
	/// <summary>
	/// A licence granted to one of the framework's components.
	/// </summary>
	public abstract class UltraLicense : License
	{
	}

	/// <summary>
	/// A component that holds the licence it was granted.
	/// </summary>
	public interface IUltraLicensedComponent
	{
		/// <summary>
		/// The licence, or null when none was granted.
		/// </summary>
		UltraLicense License { get; }
	}

	/// <summary>
	/// One property change: its source, its id and the change that triggered it.
	/// </summary>
	public class PropChangeInfo
	{
		private object source;
		private object propId;
		private PropChangeInfo trigger;

		/// <summary>
		/// Creates the change of <paramref name="propId"/> on <paramref name="source"/>, caused by <paramref name="trigger"/>.
		/// </summary>
		public PropChangeInfo( object source, object propId, PropChangeInfo trigger )
		{
			this.source = source;
			this.propId = propId;
			this.trigger = trigger;
		}

		/// <summary>The object whose property changed.</summary>
		public object Source { get { return this.source; } }

		/// <summary>The id of the property that changed.</summary>
		public object PropId { get { return this.propId; } }

		/// <summary>The change that caused this one, or null.</summary>
		public PropChangeInfo Trigger { get { return this.trigger; } }

		/// <summary>
		/// Returns the innermost change of the chain whose source is <paramref name="source"/>;
		/// with null, the innermost change of all (this one when it has no trigger).
		/// </summary>
		public PropChangeInfo FindTrigger( object source )
		{
			PropChangeInfo found = null;

			for ( PropChangeInfo info = this; info != null; info = info.trigger )
			{
				if ( source == null || info.source == source )
					found = info;
			}

			return found;
		}

		/// <summary>
		/// Returns the first change of the chain with the id <paramref name="propId"/>, or null.
		/// </summary>
		public PropChangeInfo FindPropId( object propId )
		{
			for ( PropChangeInfo info = this; info != null; info = info.trigger )
			{
				if ( object.Equals( info.propId, propId ) )
					return info;
			}

			return null;
		}
	}

	/// <summary>
	/// Handles the change of a sub-object's property.
	/// </summary>
	public delegate void SubObjectPropChangeEventHandler( PropChangeInfo propChange );

	/// <summary>
	/// An object owned by a control whose changes are handed up to its owner.
	/// </summary>
	public abstract class SubObjectBase
	{
		/// <summary>
		/// Ids that are not a property.
		/// </summary>
		public enum NotifyId
		{
			/// <summary>The object changed as a whole.</summary>
			Complete
		}

		/// <summary>
		/// Raised when a property of this object, or of one it holds, changes.
		/// </summary>
		public event SubObjectPropChangeEventHandler SubObjectPropChanged;

		/// <summary>
		/// Raises SubObjectPropChanged with <paramref name="propChange"/>.
		/// </summary>
		protected virtual void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			if ( this.SubObjectPropChanged != null )
				this.SubObjectPropChanged( propChange );
		}

		/// <summary>
		/// Notifies the owner that the property <paramref name="propId"/> changed.
		/// </summary>
		protected void NotifyPropChange( object propId )
		{
			this.NotifyPropChange( propId, null );
		}

		/// <summary>
		/// Notifies the owner that the property <paramref name="propId"/> changed because of <paramref name="trigger"/>.
		/// </summary>
		protected void NotifyPropChange( object propId, PropChangeInfo trigger )
		{
			this.OnSubObjectPropChanged( new PropChangeInfo( this, propId, trigger ) );
		}
	}

	/// <summary>
	/// An enumerator over a collection, to be derived with a typed Current.
	/// </summary>
	public abstract class DisposableObjectEnumeratorBase : IEnumerator, IDisposable
	{
		private IEnumerator inner;

		/// <summary>
		/// Creates an enumerator over <paramref name="collection"/>.
		/// </summary>
		protected DisposableObjectEnumeratorBase( IEnumerable collection )
		{
			this.inner = collection.GetEnumerator();
		}

		object IEnumerator.Current { get { return this.inner.Current; } }

		/// <summary>Moves to the next item.</summary>
		public bool MoveNext()
		{
			return this.inner.MoveNext();
		}

		/// <summary>Moves before the first item.</summary>
		public void Reset()
		{
			this.inner.Reset();
		}

		/// <summary>Releases the enumerator.</summary>
		public void Dispose()
		{
			this.inner = null;
		}
	}

	/// <summary>
	/// The editor of a component's About property.
	/// </summary>
	public class AboutDialogEditor : UITypeEditor
	{
	}
}
