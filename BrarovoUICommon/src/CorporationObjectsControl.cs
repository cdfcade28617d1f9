/*
 * Loads the company's structure objects (corporated entities, owned stores and, if asked, table
 * groups and sections) as copies into a full record list, narrows them into a shown list, and
 * binds that list to either a tree or a grid. LoadData fills allRecords, may pull in missing
 * ancestors, checks that there is a single corporation, filters, and then points each copy's
 * parent at the matching copy instead of the original. FilterData rebuilds the shown list from
 * allRecords whenever the mode, RecordFilter or the visibility flags need reapplying. In grid mode
 * only departments are shown, with up to five category columns that appear when any shown
 * department has a value for them. Tree icons are picked by entity type, and deleted entries are
 * drawn struck out in both views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Data;
using Brarovo.GuiCommon.Properties;
using Brarovo.UI.Common.Controls.BrarovoGrid;
using Brarovo.Common;
using Brarovo.Common.Extensions;
using Brarovo.UI.Common.Controls.Filter;
using Brarovo.UI.Common.Initializers.ColumnInitializer;
using Brarovo.UI.Common.Utils;

namespace Brarovo.UI.Common
{
    /// <summary>
    /// Контрол для работы с объектами холдинга.
    /// </summary>
    public partial class CorporationObjectsControl : BrarovoDataViewControl
    {
        #region Constants

        /// <summary>
        /// Количество категорий.
        /// </summary>
        public const int CategoryCount = 5;

        #endregion
        
        #region Fields

        /// <summary>
        /// Фильтр для записей.
        /// </summary>
        private Func<CorporationControlRecord, bool> recordFilter;

        /// <summary>
        /// Records currently bound to the view; always a subset of allRecords, rebuilt by
        /// FilterData.
        /// </summary>
        private readonly List<CorporationControlRecord> records = new List<CorporationControlRecord>();

        /// <summary>
        /// Every loaded record, including ones hidden by the filters; parent lookups and the
        /// descendant walk in ResponsibleDepartmentsFilter search this list.
        /// </summary>
        private readonly List<CorporationControlRecord> allRecords = new List<CorporationControlRecord>();

        /// <summary>
        /// Five extra grid columns bound to Category1..Category5, created once in
        /// InitializeCategoryColumns and shown per category in SetMode.
        /// </summary>
        private readonly GridColumn[] gridColumnsCategory = new GridColumn[CategoryCount];

        #endregion

        /// <summary>
        /// Создает экземпляр класса <see cref="CorporationObjectsControl"/>.
        /// </summary>
        public CorporationObjectsControl() : base()
        {
            // Multi-department visibility checks are on by default, matching the
            // DefaultValue(true) on the property.
            InitializeComponent();
            UseMultyDepartmentConditions = true;

            // In the designer the control stops here, so no columns, data view or handlers are set
            // up there.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            InitializeCategoryColumns();
            SetGridColumnsVisible();
            InitDataView();

            // The control starts in tree mode, so SetMode(TreeList) called later does nothing
            // until the mode changes.
            DataViewState = BrarovoDataViewState.TreeList;
            TreeList.OptionsView.AutoWidth = true;
            gridViewMain.OptionsView.ColumnAutoWidth = false;
            TreeList.StateImageList = imageListCorporationObjects;
            
            TreeList.KeyUp += treeList_KeyUp;
            TreeList.GetStateImage += treeList_GetStateImage;
            gridViewMain.RowCellStyle += gridViewMain_RowCellStyle;
            TreeList.CustomDrawNodeCell += TreeList_CustomDrawNodeCell;

            // A null list means every type passes AvailableTypesFilter and LoadData also loads
            // stores.
            AvailableTypes = null;
        }

        /// <summary>
        /// Рабочие подразделения?
        /// </summary>
        public bool OnlyWorkingDepartments { get; set; }

	    /// <summary>
        /// Колонка с названием объекта холдинга.
        /// </summary>
        public GridColumn ColumnName
        {
            get { return gridColumnName; }
        }

        /// <summary>
        /// Колонка с типом объекта холдинга.
        /// </summary>
        public GridColumn ColumnType
        {
            get { return gridColumnType; }
        }

        /// <summary>
        /// Колонка с кодом холдинга
        /// </summary>
        public GridColumn ColumnCode
        {
            get { return gridColumnCode; }
        }

        /// <summary>
        /// Список записей контрола.
        /// </summary>
        public object[] Records
        {
            get
            {
                // ToArray returns a new array, so changing the returned array does not change the
                // control's lists.
                return records.ToArray();
            }
        }

        /// <summary>
        /// Список всех записей контрола.
        /// </summary>
        public object[] AllRecords
        {
            get
            {
                // Returns a new array of every loaded record, including those hidden by the
                // current filters.
                return allRecords.ToArray();
            }
        }

        /// <summary>
        /// Доступные объекты холдинга.
        /// </summary>
        public List<Type> AvailableTypes { get; set; }

        /// <summary>
        /// Показывать удалённые объекты холдинга?
        /// </summary>
        [DefaultValue(false)]
        public bool ShowDeletedEntities { get; set; }

        /// <summary>
        /// When true, LoadData skips corporated entities that MultiDepartments reports as not
        /// visible and asks StoreHelper for stores under the same condition.
        /// </summary>
        [DefaultValue(true)]
        public bool UseMultyDepartmentConditions { get; set; }

        /// <summary>
        /// Фильтр для записей.
        /// </summary>
        public virtual Func<CorporationControlRecord, bool> RecordFilter
        {
            protected get { return recordFilter;}
            // Setting a filter reapplies filtering at once, so the view updates without another
            // call.
            set { recordFilter = value; FilterData(); }
        }

        /// <summary>
        /// Показывать группы столов и секции?
        /// </summary>
        [DefaultValue(false)]
        public bool ShowGroupsAndSections { get; set; }

        #region Events

        /// <summary>
        /// Возникает перед выделением новой записи в дереве объектов.
        /// </summary>
        public event BeforeFocusNodeEventHandler BeforeFocusNode
        {
            // Subscriptions go straight to the inner TreeList; this control keeps no handler list
            // of its own.
            add { TreeList.BeforeFocusNode += value; }
            remove { TreeList.BeforeFocusNode -= value; }
        }

        /// <summary>
        /// Возникает после выделения новой записи в дереве объектов.
        /// </summary>
        public event NodeEventHandler AfterFocusNode
        {
            add { TreeList.AfterFocusNode += value; }
            remove { TreeList.AfterFocusNode -= value; }
        }

        /// <summary>
        /// Возникает после выделения новой записи в дереве объектов.
        /// </summary>
        public event FocusedNodeChangedEventHandler FocusedNodeChanged
        {
            add { TreeList.FocusedNodeChanged += value; }
            remove { TreeList.FocusedNodeChanged -= value; }
        }

        /// <summary>
        /// Возникает после изменения значения ячейки.
        /// </summary>
        public event CellValueChangedEventHandler CellValueChanged
        {
            add { TreeList.CellValueChanged += value; }
            remove { TreeList.CellValueChanged -= value; }
        }

        /// <summary>
        /// A handler may put its own record in Result; if it leaves Result null, CreateRecord
        /// builds a plain CorporationControlRecord.
        /// </summary>
        public event EventHandler<EventArgsWithResult<PersistedEntity, CorporationControlRecord>> CustomCreateRecord;
        #endregion

        #region Private methods

        /// <summary>
        /// Builds the five category columns hidden and with empty captions, and places them after
        /// the designer columns; SetMode sets their captions and visibility later.
        /// </summary>
        private void InitializeCategoryColumns()
        {
            for (int i = 0; i < CategoryCount; i++)
            {
                gridColumnsCategory[i] = new GridColumn
                {
                    AppearanceHeader = { Options = { UseTextOptions = true } },
                    Caption = string.Empty,
                    FieldName = "Category" + (i + 1),
                    MinWidth = 50,
                    Name = "gridColumnCategory" + (i + 1),
                    OptionsColumn =
                    {
                        AllowEdit = true,
                        AllowMove = false,
                        ReadOnly = false //Если не поставить ReadOnly в false, то редактирование невозможно
                    },
                    Visible = false,
                    VisibleIndex = gridViewMain.Columns.Count + i, Width = 100
                };
            }
            // The columns are added to the grid view once here, so calling this method again would
            // add a second set.
            gridViewMain.Columns.AddRange(gridColumnsCategory);
        }

        /// <summary>
        /// Отобразить столбцы таблицы, если данные загружены в таблицу, а не в дерево.
        /// </summary>
        private void SetGridColumnsVisible()
        {
            // Despite its name, this method hides every grid column except Name and Type, and
            // makes Name read-only in the grid.
            gridViewMain.Columns
                .Where(column => column != gridColumnName && column != gridColumnType)
                .ForEach(column => column.Visible = false);
            gridColumnName.OptionsColumn.AllowEdit = false;
            // TreeList may be missing, and then only the grid columns are changed.
            if (TreeList == null) return;

            foreach (TreeListColumn column in TreeList.Columns)
            {
                // Tree columns are matched by field name, so only the Name and CorporatedTypeStr
                // columns stay visible.
                if (!column.FieldName.In(gridColumnName.FieldName, gridColumnType.FieldName))
                 column.Visible = false;
            }
        }

        /// <summary>
        /// Подгрузка родителей.
        /// </summary>
        private void LoadParents()
        {
            // Walks each record's chain of parents through EntityManager and collects every
            // ancestor that is in neither allRecords nor the new list, so the tree gets parent
            // nodes that the type filter left out. The walk ends at an empty id, at an entity that
            // is not ICorporatedEntityProps, or at an entity with no CEParent.
            TreeList.BeginUpdate();
            var parents = new List<CorporationControlRecord>();
            foreach (var record in allRecords)
            {
                var pId = record.ParentId;
                while (pId != Guid.Empty)
                {
                    var entity = EntityManager.INSTANCE.Get(pId);
                    var corporatedEntity = entity as ICorporatedEntityProps;
                    if (corporatedEntity == null)
                        break;
                    // Ancestors shared by several records are added only once; for example, two
                    // stores under the same department add that department one time.
                    if (parents.All(obj => !obj.Id.Equals(pId)) && allRecords.All(obj => !obj.Id.Equals(pId)))
                    {
                        parents.Add(CreateRecord(entity));
                    }
                    if (corporatedEntity.CEParent == null)
                        break;
                    pId = corporatedEntity.CEParent.Id;
                }
            }
            // Ancestors are added after the loop, so they are not walked again; their own parents
            // are already covered because each walk goes all the way up.
            allRecords.AddRange(parents);
            TreeList.EndUpdate();
        }

        private void CheckCorporationTree()
        {
            // One non-deleted Corporation record passes the check. Two or more always throw. With
            // none, it throws when CompanySetup.Corporation is null or a deleted Corporation record
            // is loaded beside it.
            var corporationsCount = GetItemsCount<Corporation>();
            if (corporationsCount == 1) return;

            if (corporationsCount != 0 || CompanySetup.Corporation == null)
                throw new BrarovoException(string.Format(Resources.CorporationObjectsControlManyCorporationErrorMask, corporationsCount));

            var deletedCorporations = allRecords.FindAll(rec => rec != null && rec.Entity is Corporation && rec.Entity.Deleted);

            if (deletedCorporations.Count != 0)
                    throw new BrarovoException(string.Format(Resources.CorporationObjectsControlManyCorporationErrorMask, corporationsCount));
        }

        /// <summary>
        /// Counts loaded records whose entity is a T and is not deleted; hidden records count too,
        /// because allRecords is searched.
        /// </summary>
        public int GetItemsCount<T>() where T:PersistedEntity
        {
            return allRecords.Count(rec => (rec.Entity is T) && !rec.Entity.Deleted);
        }

        /// <summary>
        /// Отфильтровать данные.
        /// </summary>
        public void FilterData()
        {
            // Grid mode shows only departments and calls Update on each shown record with the full
            // list before binding. Tree mode keeps every type that passes TreeFilterData.
            if (DataViewState == BrarovoDataViewState.GridView)
            {
                records.Set(allRecords.Where(GridFilterData));
                UpdateRecords();
            }
            else
            {
                records.Set(allRecords.Where(TreeFilterData));
            }

            // The view is always rebound to the same records list after it is refilled.
            DataSource = records;

            if (TreeList != null)
            {
                 // The tree is fully expanded after every refilter, so earlier collapse states are
                 // lost.
                 TreeList.ExpandAll();
            }
        }

        /// <summary>
        /// Filter for GridView.
        /// </summary>
        private bool GridFilterData(CorporationControlRecord rec)
        {
            return rec.Entity is DepartmentEntity && TreeFilterData(rec);
        }

        /// <summary>
        /// Filter for TreeView.
        /// </summary>
        private bool TreeFilterData(CorporationControlRecord rec)
        {
            // A record is shown only if it is not deleted (or deleted entries are shown), it
            // passes RecordFilter, and, when OnlyWorkingDepartments is set, it passes the
            // working-department check.
            return (ShowDeletedEntities || !rec.Entity.Deleted) &&
                FilterRecord(rec) &&
                (!OnlyWorkingDepartments || ResponsibleDepartmentsFilter(rec));
        }

        private bool ResponsibleDepartmentsFilter(CorporationControlRecord rec)
        {
            // Keeps a record if the record itself or any descendant, found by following ParentId
            // through allRecords, is a department that IsWorkedForCurrentUser. For example, a
            // legal entity with one worked department two levels down stays visible.
            return rec.AsSequence().GetAllRecursively(r => allRecords.Where(child => r.Id == child.ParentId))
                .Select(record => record.Entity).OfType<DepartmentEntity>().Any(department => department.IsWorkedForCurrentUser(ShowDeletedEntities));
        }

        protected virtual bool FilterRecord(CorporationControlRecord record)
        {
            // The filter is read once into a local, and a null filter lets every record through.
            var localFilter = RecordFilter;
            return localFilter == null || localFilter(record);
        }

        private void UpdateRecords()
        {
            foreach (var record in records)
            {
                record.Update(allRecords);
            }
        }

        /// <summary>
        /// Фильтр для типов объектов в холдинге.
        /// </summary>
        public bool AvailableTypesFilter(object entity)
        {
            // Matches by IsInstanceOfType, so listing a base type also admits its subclasses.
            return AvailableTypes == null || AvailableTypes.Any(t => t.IsInstanceOfType(entity));
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Изменяет режим отображения.
        /// </summary>
        /// <param name="mode">Режим отображения.</param>
        public void SetMode(BrarovoDataViewState mode)
        {
            // Nothing happens when the mode is unchanged, not even a refilter.
            if (DataViewState == mode)
                return;

			DataViewState = mode;
            
		    if (mode == BrarovoDataViewState.TreeList)
            {
                SetGridColumnsVisible();
            }
            else if (mode == BrarovoDataViewState.GridView)
            {
                gridColumnDescription.Visible = true;
                gridColumnJurPerson.Visible = true;
                gridColumnStores.Visible = true;
                // Only non-deleted categories are used for captions; a category whose Number is
                // the 0-based index i names column i.
                List<DepartmentCategory> departmentCategories = new List<DepartmentCategory>(
                    EntityManager.INSTANCE.GetAllNotDeleted<DepartmentCategory>());
                for (int i = 0; i < CategoryCount; i++)
                {
                    int index = i;
                    DepartmentCategory category = departmentCategories.Find(c => c.Number == index);
                    // For example, i = 0 looks for a category with Number 0 and, if there is none,
                    // uses the resource name followed by 1.
                    gridColumnsCategory[i].Caption = category != null ? category.NameLocal : (Resources.CorporationObjectsControlCategoryName + (i + 1));
                    gridColumnsCategory[i].Visible = false;
                    // The column becomes visible as soon as one department in the current records
                    // has a non-blank value in that slot. These are the records from before
                    // FilterData below runs.
                    foreach (var dept in records.Select(rec => rec.Entity).OfType<DepartmentEntity>())
                    {
                        string[] deptCategories = {dept.Category1, dept.Category2, dept.Category3, dept.Category4, dept.Category5 };
                        if (SetCategoryVisibility(i, deptCategories[i]))
                            break;
                    }
                }
            }
           
            // Refilters for the new mode, so grid mode narrows the list to departments.
            FilterData();

        }

        private bool SetCategoryVisibility(int categoryNumber, string category)
        {
            // Assigns the visibility and returns it, so the caller's loop stops at the first
            // department that makes the column visible.
            return gridColumnsCategory[categoryNumber].Visible = (category != null && category.Trim().Length > 0);
        }

        /// <summary>
        /// Загрузка объектов холдинга.
        /// </summary>
        public void LoadData()
        {
            // Maps each original entity to the copy held by its record, so parents can be moved
            // onto copies at the end.
            var mapObject2Copy = new Dictionary<object, PersistedEntity>();
            allRecords.Clear();
            records.Clear();

            foreach (CorporatedEntity corporatedEntity in EntityManager.INSTANCE.GetAll<CorporatedEntity>())
            {
                if (!AvailableTypesFilter(corporatedEntity)) continue;
                // Every record is built from CreateCopy, so edits in the control act on copies and
                // not on the entities EntityManager returned.
                if (UseMultyDepartmentConditions && !MultiDepartments.Instance.IsCorporatedEntityVisible(corporatedEntity)) continue;
                var copyEntity = corporatedEntity.CreateCopy();
                var record = CreateRecord(copyEntity);
                allRecords.Add(record);
                mapObject2Copy[corporatedEntity] = record.Entity;
            }


            // Stores are loaded only with no type restriction or when the list holds the Store
            // type itself, which is an exact match unlike AvailableTypesFilter.
            if (AvailableTypes == null || AvailableTypes.Contains(typeof(Store)))
            {
                foreach (var store in StoreHelper.GetOwnedStores(UseMultyDepartmentConditions, true))
                {
                    var copyEntity = store.CreateCopy();
                    var record = CreateRecord(copyEntity);
                    allRecords.Add(record);
                    mapObject2Copy[store] = record.Entity;
                }
            }

            // Groups and sections must come after departments are mapped, because their selection
            // reads the department copies from the map.
            AddGroupsAndSections(mapObject2Copy);

            if (AvailableTypes != null)
            {
                // Ancestors are pulled in only when types are restricted.
                LoadParents();
            }

            // The corporation check runs on the full set, ancestors included, before filtering; if
            // it throws, the lists stay loaded but are not rebound.
            CheckCorporationTree();

            FilterData();

            // Points each copy's CEParent at the copy of its parent, so the copies form their own
            // tree. Parents without a mapped copy, such as ancestors added by LoadParents, keep
            // their original reference.
            foreach (var entity in allRecords.Select(rec => rec.Entity).Cast<ICorporatedEntityProps>())
            {
                if (entity != null && entity.CEParent != null && mapObject2Copy.ContainsKey(entity.CEParent))
                {
                    entity.CEParent = mapObject2Copy[entity.CEParent];
                }
            }
        }

        private void AddGroupsAndSections(IDictionary<object, PersistedEntity> mapObject2Copy)
        {
            // Does nothing unless ShowGroupsAndSections is set.
            if (!ShowGroupsAndSections) return;

            // Only groups whose department was loaded here are taken, and only sections of those
            // groups, so the rest of the tree always contains their parents.
            var departmentIds = mapObject2Copy.Values.OfType<Department>().Select(department => department.Id).ToArray();
            var groups = EntityManager.INSTANCE.GetAll<Group>()
                .Where(group => @group.Department != null
                                && departmentIds.Contains(@group.Department.Id))
                .ToArray();

            foreach (var group in groups)
            {
                var copyEntity = @group.CreateCopy();
                var record = CreateRecord(copyEntity);
                allRecords.Add(record);
                // The map stores the copy directly; unlike corporated entities and stores, this is
                // not read back from record.Entity, so it may differ if CustomCreateRecord swaps
                // the entity.
                mapObject2Copy[group] = copyEntity;
            }

            var groupIds = groups.Select(@group => @group.Id).ToArray();

            var restaurantSections = EntityManager.INSTANCE.GetAll<RestaurantSection>()
                .Where(section => section.Group != null
                                  && groupIds.Contains(section.Group.Id))
                .ToArray();

            foreach (var restaurantSection in restaurantSections)
            {
                var copyEntity = restaurantSection.CreateCopy();
                var record = CreateRecord(copyEntity);
                allRecords.Add(record);
                mapObject2Copy[restaurantSection] = copyEntity;
            }
        }

        /// <summary>
        /// Получить выделенный элемент.
        /// </summary>
        /// <returns></returns>
        public CorporationControlRecord GetSelectedItem()
        {
            // Returns the record of the first selected node, or null when nothing is selected or
            // the node has no CorporationControlRecord.
            return TreeList.Selection.Where(node => node != null && node.Selected)
                .Select(ExtractCorporationControlRecordFrom).FirstOrDefault();
        }

        public CorporationControlRecord ExtractCorporationControlRecordFrom(TreeListNode node)
        {
            return TreeList.GetDataRecordByNode(node) as CorporationControlRecord;
        }

        /// <summary>
        /// Добавить новый объект в общую кучу записей.
        /// </summary>
        /// <param name="newItem"></param>
        public void Add(CorporationControlRecord newItem)
        {
            // Adds to the full list only; the record is not shown until FilterData runs again.
            allRecords.Add(newItem);
        }

        /// <summary>
        /// Найти запись в общей куче записей.
        /// </summary>
        public object Find(Predicate<CorporationControlRecord> predicate)
        {
            // Searches every loaded record, including those the filters hide.
            return allRecords.Find(predicate);
        }

        public CorporationControlRecord CreateRecord(PersistedEntity entity)
        {
            // With no CustomCreateRecord subscriber, a default record is built at once.
            if (CustomCreateRecord == null) 
                return new CorporationControlRecord(entity);

            var args = new EventArgsWithResult<PersistedEntity, CorporationControlRecord>(entity);
            CustomCreateRecord(this, args);
            return args.Result ?? new CorporationControlRecord(entity);
        }

        #endregion

        #region Event handlers

        private void treeList_KeyUp(object sender, KeyEventArgs e)
        {
            // Right expands and Left collapses, and only when exactly one node is selected.
            if (TreeList.Selection.Count == 1)
            {
                if (e.KeyCode == Keys.Right)
                        TreeList.Selection[0].Expanded = true;
                else if (e.KeyCode == Keys.Left)
                    TreeList.Selection[0].Expanded = false;
            }
        }

        /// <summary>
        /// Нарисовать иконку для данного ряда в дереве объектов.
        /// </summary>
        protected virtual void treeList_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            if (TreeList == null) return;

            var record = ExtractCorporationControlRecordFrom(e.Node);
            if (record == null)
            {
                return;
            }

            // The icon index comes from the entity's corporated type, and an unlisted type yields
            // -1.
            e.NodeImageIndex = GetImageIndexByType(record);

            if (e.NodeImageIndex == -1)
            {
                // A type with no icon raises an exception during drawing, so each new corporated
                // type needs a case in GetImageIndexByType.
                throw new NotSupportedException();
            }
        }

        private static int GetImageIndexByType(CorporationControlRecord record)
        {
            var type = record.Entity.CorporatedType();
            // Each index must match an image position in imageListCorporationObjects; index 8 is
            // not returned by any case.
            if (type == CorporatedEntityType.CENTRALOFFICE) return 0;
            if (type == CorporatedEntityType.JURPERSON) return 1;
            if (type == CorporatedEntityType.CORPORATION) return 2;
            if (type == CorporatedEntityType.DEPARTMENT) return 3;
            if (type == CorporatedEntityType.MANUFACTURE) return 4;
            if (type == CorporatedEntityType.CENTRALSTORE) return 5;
            if (type == CorporatedEntityType.ORGDEVELOPMENT) return 6;
            if (type == CorporatedEntityType.STORE) return 7;
            if (type == CorporatedEntityType.GROUP) return 9;
            if (type == CorporatedEntityType.RESTAURANTSECTION) return 10;
            return -1;
        }

        protected virtual void TreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            var record = ExtractCorporationControlRecordFrom(e.Node);
            // Deleted entries are struck out in the tree, and they appear only when
            // ShowDeletedEntities is set.
            e.Appearance.StrikeOutIf(record != null && record.Entity.Deleted);
        }

        private void gridViewMain_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Applies the same strike-out for deleted entries to every cell of a grid row.
            var record = gridViewMain.GetRow<CorporationControlRecord>(e.RowHandle);
            e.StrikeOutIf(record != null && record.Entity.Deleted);
        }

        #endregion
    }
}
