using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

// The file contains the following classes
// - CCollectionView


namespace DraroVel.Table
{
	// The class handles the management of a CTableCollection and an IList
	// - Changes a list and its view: add a new object, modify the existing objects, 
	//     remove all the objects or remove selected objects
	// - Opens a new form with an object to fill in its values
	// - Lets create a specific form, for example CategoriesForm is used for Categories object
	// - Lets you to define a specific table area in a form, for example a form Suppliers
	//     contains a table with the products of this supplier
	public class CCollectionView : IDisposable
	{
		// The class CCollectionView defines a method CreateObject
		// that allows to specify a funcion for creating a new object
		public delegate object CreateObjectDelegate(Type type);


#region Variables

		private IList List_;
		private CTableCollection Table_;
		
		private ICollection ObjectTypesKeys_;
		private Type ObjectType_;
		private Type FormType_;
		private IDictionary ObjectTypesDictionary_;
		private bool IsReadOnly_ = false;
		private bool UseForm_ = true;
		private bool UseContextMenu_ = true;
		private bool UseProperties_ = true;
		private bool ShowFormForNewObjects_ = true;
		private CFactoryByType FactoryByType_;
		
		private CreateObjectDelegate CreateObjectMethod_;
		private bool AutoSetView_ = true;

#endregion Variables
		
		
#region Constructor

		public CCollectionView()
		{ }
		
		public CCollectionView(IList list, CTableCollection table) 
		{            
			// The table is assigned and subscribed before the list, because setting List calls
			// SetView when AutoSetView is on, and SetView needs Table.
			Table_ = table;
			Subscribe();
			List = list;
		}
		
#endregion Constructor

#region Properties

		public IList List
		{
			get
			{
				// Never returns null: an unset list reads as an empty, fixed-size array, so Add on
				// it throws until a real list is assigned.
				if (List_ == null)
					List_ = new object[0];
				
				return List_;
			}
			set 
			{ 
				List_ = value;
				
				// With AutoSetView off, the caller must call SetView itself to show the new list.
				if (AutoSetView)
					SetView();
			}
		}
		
		public BaseClasses.ICollectionExtended CollectionExtended
		{
			get
			{
				// This is null when the list does not implement ICollectionExtended; CreateObject
				// and ObjectTypesKeys then use their own fallbacks.
				return List as BaseClasses.ICollectionExtended;
			}
		}
		
		public CTableCollection Table
		{
			get
			{
				return Table_;
			}
			set 
			{ 
				// The grid handlers are moved from the old table to the new one, so mouse events
				// from the old grid no longer reach this view.
				UnSubscribe();
				Table_ = value;
				Subscribe();
				
				if (AutoSetView)
					SetView();
			}
		}		
		
		public bool IsReadOnly
		{
			get
			{
				return IsReadOnly_;
			}
			set 
			{ 
				IsReadOnly_ = value;
			}
		}
		
		public bool UseForm
		{
			get
			{
				return UseForm_;
			}
			set 
			{
				UseForm_ = value;
			}
		}
		
		public bool UseContextMenu
		{
			get
			{
				return UseContextMenu_;
			}
			set 
			{
				UseContextMenu_ = value;
			}
		}
		
		public bool UseProperties
		{
			get
			{
				return UseProperties_;
			}
			set 
			{
				UseProperties_ = value;
			}
		}
		
		public void New()
		{
			// A null key makes the object type come from ObjectType or from the first list item.
			New(null);
		}
		
		// New with an received argument object type for inherited classes
		public virtual void New(object objectType)
		{
			// All failures, including a failed create or a failed Add, go to ErrorOccured, so
			// callers never see an exception from here.
			try
			{
				object obj = CreateObject(objectType);
				
				// The property UseForm is optinal for creation new objects
				if (CanCreateForm)
				{
					Form frm = CreateForm(obj);
					
					// When Cancel button is clicked nothing is performed, else add the object into the list
					if (CGui.ShowDialog(frm) == DialogResult.OK)
						List.Add(obj);
				}
				else
				{
					// Add an object without a form
					List.Add(obj);
				}
				
				// The view is redrawn and Changed is raised even when the dialog was cancelled and
				// nothing was added.
				SetView();
				
				OnChanged();
			}
			catch(Exception exc)
			{
				ErrorOccured(exc);
			}
		}
		
		public void RemoveSelected()
		{
			try
			{
				// This takes the selection before asking, so the prompt's count matches the
				// objects that get removed.
				ICollection objs = Table.SelectedObjects;
				
				if (CGui.MessageBoxAsk("Do you really want to remove " + objs.Count + " object" + (objs.Count > 1 ? "s" : "") + "?") )
				{
					foreach(object obj in objs)
					{
						List.Remove(obj);
					}
				}
				
				// The view is refreshed and Changed is raised even when the user answers no.
				SetView();
				
				OnChanged();
			}
			catch(Exception exc)
			{
				ErrorOccured(exc);
			}
		}
		
		public void RemoveAll()
		{
			try
			{
				if (CGui.MessageBoxAsk("Do you really want to remove all the objects?"))
				{
					List.Clear();
				}
				
				SetView();
				
				OnChanged();
			}
			catch(Exception exc)
			{
				ErrorOccured(exc);
			}
		}
		
		public void Properties()
		{
			try
			{
				// With no selected object, only the view is refreshed; with several selected,
				// SelectedObject decides which one gets edited.
				object obj = Table.SelectedObject;
							
				if (obj != null)
				{
					Form frm = CreateForm(obj);
			
					// When Cancel button is clicked nothing is performed, else update the object
					if (CGui.ShowDialog(frm) == DialogResult.OK)
					{
						// Update runs only after OK. The base Update does nothing; a subclass
						// decides whether the edited object is saved.
						Update(obj);
					}
				}
				
				SetView();
			}
			catch(Exception exc)
			{
				ErrorOccured(exc);
			}
		}
		
		// Method to be overridden
		public virtual void Update(object obj)
		{ }
		
		public bool AutoSetView
		{
			get
			{
				return AutoSetView_;
			}
			set 
			{ 
				AutoSetView_ = value;
			}
		}

		// Sets the view according to a new list or a new table 
		public void SetView()
		{
			// Both Table and List must be set here, or Table throws a NullReferenceException; List
			// itself never returns null.
			Table.Collection = List;
			Table.RedrawAll();
		}

		public CFactoryByType FactoryByType
		{
			get
			{
				return FactoryByType_;
			}
			set 
			{ 
				FactoryByType_ = value;
			}
		}

		// Function for creating a new object
		public CreateObjectDelegate CreateObjectMethod
		{
			get
			{
				return CreateObjectMethod_;
			}
			set 
			{
				CreateObjectMethod_ = value;
			}
		}

		/// <summary>
		/// The sources are tried in order: the extended collection, then the type found for the key
		/// (ObjectType when the key is null), then the runtime type of the first list item. For
		/// example, an empty list with no ObjectType and no extended collection throws
		/// ApplicationException.
		/// </summary>
		public virtual object CreateObject(object objectTypeKey)
		{
			object obj = null;
			
			if (CollectionExtended != null)
				obj = CollectionExtended.CreateObject(objectTypeKey);
							
			Type objectType = GetObjectTypeByKey(objectTypeKey);
			
			if (obj == null && objectType != null)				
				obj = CreateObject(objectType);

			if (obj == null)
			{
				if (List.Count > 0)
				{
					object objInList = List[0];
					// The first item decides the type, so in a mixed list every new object copies
					// item 0's type and needs a public parameterless constructor.
					Type type = objInList.GetType();
					
					obj = Activator.CreateInstance(type);
				}
			}
			
			if (obj == null)
				throw new ApplicationException("Object could not be created.");
			
			return obj;
		}
				
		private object CreateObject(Type type)
		{
			object obj = null;
			
			// FactoryByType wins over CreateObjectMethod; Activator is used only when neither is
			// set.
			if (FactoryByType != null)
				obj = FactoryByType.CreateObject(type);
			else if (CreateObjectMethod != null)
				obj = CreateObjectMethod(type);
			else
				obj = Activator.CreateInstance(type);
			
			return obj;
		}
		
		public Type ObjectType
		{
			get
			{
				return ObjectType_;
			}
			set 
			{ 
				ObjectType_ = value;
			}
		}
		
		public IDictionary ObjectTypesDictionary
		{
			get
			{
				// This is created lazily, so the dictionary is never null when read; the null
				// check in GetObjectTypeByKey only matters if a caller assigns null.
				if (ObjectTypesDictionary_ == null)
					ObjectTypesDictionary_ = new Hashtable();
				
				return ObjectTypesDictionary_;
			}
			set 
			{ 
				ObjectTypesDictionary_ = value;
			}
		}
				
		private Type GetObjectTypeByKey(Object objectTypeKey)
		{
			Type objectType = ObjectType;
			
			// If a key is given, its dictionary entry replaces ObjectType, even when that entry is
			// missing; a missing entry gives null.
			if (ObjectTypesDictionary != null && objectTypeKey != null)
				objectType = ObjectTypesDictionary[objectTypeKey] as Type;
			
			return objectType;
		}
		
		public ICollection ObjectTypesKeys
		{
			get
			{
				ICollection types = ObjectTypesKeys_;
				
				// The extended collection's types always override a value assigned through the
				// setter.
				if (CollectionExtended != null)
					types = CollectionExtended.ObjectTypes;
				
				return types;
			}
			set { ObjectTypesKeys_ = value; }
		}
		
		public virtual Form CreateForm(object obj)
		{
			// This throws UserException when UseForm is false; New avoids that by checking
			// CanCreateForm first.
			if (UseForm == false)
				throw new Validation.UserException("The form cannot be shown.");
			
			Form frm; 
			
			if (FormType != null)
				frm = (Form)Activator.CreateInstance(FormType_, new object[]{obj});
			else
				frm = CFormsFactory.Instance.CreateForm(obj);
			
			if (IsReadOnly)
				CFormsFactory.Instance.SetFormReadOnly(frm);
			
			return frm;
		}
		
		public bool CanCreateForm
		{
			get
			{
				// Properties is enabled only when new objects would also get a form, so turning
				// off ShowFormForNewObjects also turns off editing from the menu.
				return UseForm && ShowFormForNewObjects;
			}
		}

		public bool ShowFormForNewObjects
		{
			get
			{
				return ShowFormForNewObjects_;
			}
			set 
			{ 
				ShowFormForNewObjects_ = value;
			}
		}

		public Type FormType
		{
			get
			{
				return FormType_;
			}
			set 
			{ 
				FormType_ = value;
			}
		}
#endregion Properties

#region Functions

		// Adds an event handler to react to "mouse up" and "double" click
		private void Subscribe()
		{
			if (Table_ != null && Table_.Fg != null)
			{
				Table_.Fg.MouseUp += new MouseEventHandler(Fg_MouseUp);
				Table_.Fg.DoubleClick += new EventHandler(Fg_DoubleClick);
			}
		}
		
		// Removes an event handler of "mouse up" and "double" click
		private void UnSubscribe()
		{
			if (Table_ != null && Table_.Fg != null)
			{
				// The handlers are removed with new delegates; removal matches on target and
				// method, so these are the same handlers Subscribe added.
				Table_.Fg.MouseUp -= new MouseEventHandler(Fg_MouseUp);
				Table_.Fg.DoubleClick -= new EventHandler(Fg_DoubleClick);
			}
		}
		
#endregion Functions


#region IDisposable Members

		public void Dispose()
		{
			// Only the grid events are released; the list and the table are not disposed here.
			UnSubscribe();
		}

#endregion IDisposable Members


#region ContenxtMenu

		// The virtual method creates a context menu. 
		// You can override this method to govern all the process or call it to get
		// a pregenerated context menu that can be manually changed
		protected virtual ContextMenu CreateContextMenu()
		{
			ContextMenu contextMenu = new ContextMenu();
			
			// Event handler shared by the menu items
			EventHandler onClick = new EventHandler(ContextMenu_Click);

			// Add a menu item
			MenuItem mnuNew = new MenuItem("New");
			SetMenuItemNew(mnuNew, onClick, null);
			contextMenu.MenuItems.Add(mnuNew);
			
			// Add a menu item
			MenuItem mnuRemove = new MenuItem("Remove", onClick);
			contextMenu.MenuItems.Add(mnuRemove);
			
			// Add a menu item
			MenuItem mnuProperties = new MenuItem("Properties", onClick);
			contextMenu.MenuItems.Add(mnuProperties);
			
			// No RemoveAll item is added, so null is passed for it.
			SetViewMenuItems(mnuNew, mnuRemove, null, mnuProperties);

			return contextMenu;
		}
		
		// If mnuNew has a subnmenue Types in property ObjectTypesKeys_,
		// this function generates this menu for editig mouse-right-click menu.
		//
		// Then clickEventHandlersDictionary is a dictionary of EventHandlers for each type key 
		// if onClick is null then tries to access this dictionary 
		//  using a corresponding key of Types menu and mnuNew click will be handled in these EventHandlers.
		// Otherwise onClick handles mnuNew.click events (like in default context menu).
		public void SetMenuItemNew(MenuItem mnuNew, EventHandler onClick, IDictionary clickEventHandlersDictionary)
		{
			// Clear all submenus
			mnuNew.MenuItems.Clear();
			
			// A submenu is built only for two or more type keys; with one key or none, New is a
			// plain item that creates an object with a null key.
			if (ObjectTypesKeys != null && ObjectTypesKeys.Count > 1)
			{
				foreach(object objKey in ObjectTypesKeys)
				{
					EventHandler handler = onClick;
					
					if (clickEventHandlersDictionary != null)
						handler = clickEventHandlersDictionary[objKey] as EventHandler;
					
					// One of two cases is valid: handler is predefined for each object type or this handler is the same for all submenus
					if (handler != null)
						mnuNew.MenuItems.Add(objKey.ToString(), handler);
					else
					{
						mnuNew.MenuItems.Add(objKey.ToString());
						// A single key without a handler disables the whole New menu.
						mnuNew.Enabled = false;
					}
				}
			}
			else
			{
				// The handler is removed before it is added, so calling this again on the same
				// item never attaches it twice.
				mnuNew.Click -= onClick;
				mnuNew.Click += onClick;
			}
		}
		
		// Change items enabled status of the menu according to their rights 
		// and given parameters
		public void SetViewMenuItems(MenuItem mnuNew, MenuItem mnuRemove, MenuItem mnuRemoveAll, MenuItem mnuProperties)
		{
			if (mnuNew != null)
				mnuNew.Enabled = NewEnabled;
			
			if (mnuRemoveAll != null)
				mnuRemoveAll.Enabled = RemoveAllEnabled;

			if (mnuRemove != null)
				mnuRemove.Enabled = RemoveEnabled;
			
			if (mnuProperties != null)
				mnuProperties.Enabled = PropertiesEnabled;
		}

		public bool NewEnabled
		{
			get
			{
				// False only when the list itself is writable and this view is read-only; a list
				// that is read-only itself leaves these items enabled.
				bool visible = !(!List.IsReadOnly && IsReadOnly);
				
				return visible;
			}
		}

		public bool RemoveAllEnabled
		{
			get
			{
				bool visible = !(!List.IsReadOnly && IsReadOnly);
				
				return visible;
			}
		}

		public bool RemoveEnabled
		{
			get
			{
				bool visible = !(!List.IsReadOnly && IsReadOnly);
				visible = visible && Table.SelectedObjects.Count != 0;
				
				return visible;
			}
		}

		public bool PropertiesEnabled
		{
			get
			{
				// This requires exactly one selected object, because Properties edits a single
				// SelectedObject.
				bool visible = CanCreateForm && Table.SelectedObjects.Count == 1;
				
				return visible;
			}
		}
		
		// Event handler for context menu generated by CreateContextMenu
		private void ContextMenu_Click(object sender, EventArgs args)
		{
			MenuItem mnuItem = (MenuItem)sender;
			
			string txt = mnuItem.Text;
			
			// Commands are matched by the displayed item text, so renaming a menu item breaks its
			// command, and a type key whose text is "New", "Remove" or "Properties" runs that
			// command instead.
			if (txt == "Remove")
				RemoveSelected();
			else if (txt == "Properties")
				Properties();
			else if (txt == "New")
				New();
			else
			{
				foreach(object objKey in ObjectTypesKeys)
				{
					if (objKey.ToString() == txt)
					{
						New(objKey);
						break;
					}
				}
			}
		}

		private void ShowContextMenu()
		{	
			ContextMenu ctxMenu = CreateContextMenu();
		}
		
		// Define how to react to mouse up (including right-click, for example, showing a context menu)
		private void Fg_MouseUp(object sender, MouseEventArgs e)
		{			
			if (UseContextMenu && e.Button == MouseButtons.Right)
			{
				ContextMenu contextMenu = CreateContextMenu();
			
				// Event to show context menu
				contextMenu.Show(Table_.Fg, new Point(e.X, e.Y));
			}
		}
				
		// A double click will show a properties editing form
		private void Fg_DoubleClick(object sender, EventArgs e)
		{			
			// When the grid allows editing in cells, a double click edits the cell, so the form is
			// not opened.
			if (UseProperties && !Table.Fg.AllowEditing)
				Properties();
		}
#endregion

		
#region ExceptionHandling

		public event EventHandler Changed;

		protected void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
		

		protected virtual void ErrorOccured(Exception e)
		{
			// The exception is passed to CGui and also shown in the factory's exception form.
			CGui.Exception(e);
			CFormsFactory.Instance.ShowExceptionForm(e);
		}
		
#endregion ExceptionHandling
	}
}
