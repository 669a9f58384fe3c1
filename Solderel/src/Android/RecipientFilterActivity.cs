/*
 * Runs a screen where the user builds a list of recipient filter rows for a group. The rows can be
 * used to preview how many recipients match, to save the rows as a named filter or, when the
 * screen is opened from the dashboard, to filter sent messages. Rows live in createFilterItemList,
 * and each row has a DynamicFilterView child in lladdFilterControl at the same index. Validation,
 * update events and picker results all address rows by that index, so every add, delete and
 * rebuild keeps the list and the views aligned. OnCreate reads the intent extras and either builds
 * dashboard rows at once or requests filter metadata from APIClient. Rows for that path are built
 * in Instance_UpdateRecipientsData, and Apply or Done serialize the rows into a JSON "filters"
 * array for APIClient.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solderel.Android
{
    [Activity(Label = "RecipientFilterActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/ThemeAppCompatCustomToolbarGray")]
    class RecipientFilterActivity : BaseSolderelFragmentActivity
    {
        /// <summary>
        /// The progress bar stays visible and llmainview stays hidden until a set of rows has been
        /// built.
        /// </summary>
        ProgressBar loadingProgress;
        LinearLayout llback;
        LinearLayout lladdFilterControl;
        LinearLayout llmainview;
        TextView btnDone;
        TextView txtAddAnother;
        TextView txtsearchResultCount;

        /// <summary>
        /// One entry per filter row, in the same order as the children of lladdFilterControl. Both
        /// lists are always changed at the same index.
        /// </summary>
        public List<CreateFilterItem> createFilterItemList;
        /// <summary>
        /// Set from the intent. It switches row building to the saved criteria of
        /// SelectedFilterName, and it makes saving replace that filter instead of adding one.
        /// </summary>
        public bool IsFromEditFilter;
        public bool IsCheckDuplicate;
        public bool IsFromSubGroup;
        string GroupId;
        string SelectedFilterName;
        /// <summary>
        /// Paging values are kept as strings and parsed with int.Parse only when the dashboard
        /// request is sent.
        /// </summary>
        string nextPage;
        string offset;
        /// <summary>
        /// An empty JObject, sent as the criteria of the first metadata request in OnCreate.
        /// </summary>
        JObject payload;
        /// <summary>
        /// Set by Instance_UpdateRecipientsData. TxtAddAnother_Click reads its filters for each new
        /// row, so adding rows depends on that handler having run.
        /// </summary>
        FilterItemData _itemData;
        Button btnApply;
        /// <summary>
        /// The group's saved filters, passed in as JSON. They are used to rebuild rows in edit mode
        /// and are copied back into the payload when saving.
        /// </summary>
        List<FilterData> lstFilterData;
        /// <summary>
        /// Filter properties for dashboard mode, used in place of lstFilterData.
        /// </summary>
        List<FilterProperty> lstDashbordFilterData;
        /// <summary>
        /// Shared by applyFilterAsync, saveFilterAsync and saveFilter, which each dismiss it on
        /// success and on failure.
        /// </summary>
        ProgressDialog loadingdialog;
        bool IsFromDashbordMessage;
        /// <summary>
        /// Reads the intent extras and picks one of two startup paths. Outside dashboard mode, it
        /// requests filter metadata and waits for the APIClient event. In dashboard mode, it builds
        /// rows straight away from lstDashboardFilter.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.RecipentFiltersView);
                payload = new JObject();
                IsCheckDuplicate = true;
                createFilterItemList = new List<CreateFilterItem>();
                var txt_title = FindViewById<TextView>(Resource.Id.txt_title);
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                loadingProgress = FindViewById<ProgressBar>(Resource.Id.loadingdialog);
                llmainview = FindViewById<LinearLayout>(Resource.Id.llmainview);
                llmainview.Visibility = ViewStates.Gone;
                loadingProgress.Visibility = ViewStates.Visible;
                btnDone = FindViewById<TextView>(Resource.Id.txt_done);
                btnDone.Text = Resources.GetString(Resource.String.recipient_Filter_title);
                lladdFilterControl = FindViewById<LinearLayout>(Resource.Id.llsubGroupView);
                txtAddAnother = FindViewById<TextView>(Resource.Id.tvAddFilters);
                txtsearchResultCount = FindViewById<TextView>(Resource.Id.filterResultCounter);
                txtsearchResultCount.Visibility = ViewStates.Gone;
                btnApply = FindViewById<Button>(Resource.Id.btnApply);
                Util.SetUnderLineInText(txtAddAnother, Resources.GetString(Resource.String.Filter_add_anotherfilter));
                IsFromEditFilter = Intent.GetBooleanExtra("IsFromEditFilter", false);
                IsFromSubGroup = Intent.GetBooleanExtra("IsFromSubGroup", false);
                SelectedFilterName = Intent.GetStringExtra("SelectedFilterName") ?? string.Empty;
                var data = Intent.GetStringExtra("lstFilterData") ?? string.Empty;
                var strGroupName = Intent.GetStringExtra("GroupDisplayname") ?? string.Empty;
                var strdashboardData = Intent.GetStringExtra("lstDashboardFilter") ?? string.Empty;
                nextPage = Intent.GetStringExtra("nextPage") ?? string.Empty;
                offset = Intent.GetStringExtra("offset") ?? string.Empty;
                IsFromDashbordMessage = Intent.GetBooleanExtra("IsFromDashbordMessage", false);
                GroupId = Intent.GetStringExtra("GroupId") ?? string.Empty;

                // APIClient.Instance is shared. Removing the handler before adding it keeps one
                // subscription even if OnCreate runs again on the same instance.
                APIClient.Instance.UpdateRecipientsData -= Instance_UpdateRecipientsData;
                APIClient.Instance.UpdateRecipientsData += Instance_UpdateRecipientsData;
                if (!IsFromDashbordMessage)
                {
                    // The task is not awaited. Rows for this path are built later in
                    // Instance_UpdateRecipientsData, so the screen keeps its loading state until
                    // that handler runs.
                    APIClient.Instance.RecipientsFilterAsync(GroupId, payload, Util.IsDemo, true).ConfigureAwait(false);
                }
                if (!string.IsNullOrEmpty(data) && !IsFromDashbordMessage)
                {
                    lstFilterData = data.Deserialize<List<FilterData>>();
                }
                var strTitle = string.Format("{0}({1})", Resources.GetString(Resource.String.recipient_Filter_title), strGroupName);
                if (IsFromEditFilter)
                {
                    IsCheckDuplicate = false;
                    strTitle = string.Format("{0}({1})", Resources.GetString(Resource.String.Title_EditFilter), strGroupName);
                }
                if (IsFromDashbordMessage && !string.IsNullOrEmpty(strdashboardData))
                {
                    lstDashbordFilterData = strdashboardData.Deserialize<List<FilterProperty>>();
                }
                // Dashboard mode hides Add another and Done and uses a fixed title. Each row is
                // built from a FilterProperty with no filterItemData and cannot be deleted. When
                // the dashboard list is missing or empty, no row is built here and the loading
                // state is left as set above.
                if (IsFromDashbordMessage)
                {
                    txtAddAnother.Visibility = ViewStates.Gone;
                    btnDone.Visibility = ViewStates.Gone;
                    strTitle = "Message Filter";
                    if (lstDashbordFilterData != null && lstDashbordFilterData.Count > 0)
                    {
                        for (int i = 0; i < lstDashbordFilterData.Count; i++)
                        {
                            var itemlstdashboardFilterData = lstDashbordFilterData[i];
                            createFilterItemList.Add(new CreateFilterItem { filterItemData = null, filterProperty = itemlstdashboardFilterData, Selecteddate = Resources.GetString(Resource.String.Filter_selectdate), SelectedEnddate = Resources.GetString(Resource.String.Filter_selectdate), CanDelete = false, SelectedProperty = itemlstdashboardFilterData.label, SelectedOperator = "", selectedType = itemlstdashboardFilterData.type, SelectedValue = "", DisplayName = "", SelectedValueID = "" });
                        }
                        SetFilterViewEditView();
                        lladdFilterControl.Visibility = ViewStates.Visible;
                        llmainview.Visibility = ViewStates.Visible;
                        loadingProgress.Visibility = ViewStates.Gone;
                    }
                }
                txt_title.Text = strTitle;
                // The counter starts at zero and stays hidden until applyFilterAsync gets a
                // response.
                txtsearchResultCount.Text = Util.GetCountString(0, Resources.GetString(Resource.String.searchResultFoundMessage));
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // Only handles a successful result for request code 1118. The
                // returned position is used to index both the list and the row views.
                if (resultCode == Result.Ok && requestCode == 1118)
                {
                    string strClassGrade = data.GetStringExtra("strClassGrade") ?? string.Empty;
                    string strClassID = data.GetStringExtra("strClassID") ?? string.Empty;
                    // The picker returns JSON arrays of names and ids. They are joined with
                    // commas, so ["A","B"] becomes "A,B", which is stored in the row and shown in
                    // the row's text view.
                    int selectedPosition = data.GetIntExtra("selectedPosition", -1);
                    List<string> lstSelecteditemnames = JsonConvert.DeserializeObject<List<string>>(strClassGrade);
                    List<string> lstSelecteditemid = JsonConvert.DeserializeObject<List<string>>(strClassID);
                    if (!string.IsNullOrWhiteSpace(strClassGrade))
                    {
                        createFilterItemList[selectedPosition].SelectedValue = string.Join(",", lstSelecteditemnames.ToArray());
                        lladdFilterControl.GetChildAt(selectedPosition).FindViewById<TextView>(Resource.Id.txtSelectedItemmessage).Text = string.Join(",", lstSelecteditemnames.ToArray());
                        // A value has now been chosen, so both alert icons on that row are hidden
                        // without running the full validation pass.
                        lladdFilterControl.GetChildAt(selectedPosition).FindViewById<ImageView>(Resource.Id.imgAlert).Visibility = ViewStates.Gone;
                        lladdFilterControl.GetChildAt(selectedPosition).FindViewById<ImageView>(Resource.Id.imgContactAlert).Visibility = ViewStates.Gone;
                    }
                    if (lstSelecteditemid != null && lstSelecteditemid.Count > 0)
                    {
                        createFilterItemList[selectedPosition].SelectedValueID = string.Join(",", lstSelecteditemid.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnActivityResult", ex);
            }
        }

        /// <summary>
        /// Handler for APIClient's UpdateRecipientsData. It fills createFilterItemList and then
        /// draws rows. In edit mode, the first saved criterion gets CanDelete false, so the first
        /// row cannot be removed.
        /// </summary>
        void Instance_UpdateRecipientsData(FilterItemData itemData, bool IsAddfilter)
        {
            try
            {
                _itemData = itemData;

                // FirstOrDefault picks the first saved filter whose name equals
                // SelectedFilterName.
                if (IsFromEditFilter && lstFilterData != null && lstFilterData.Count > 0)
                {
                    var item = lstFilterData.Where(x => x.name.Equals(SelectedFilterName)).FirstOrDefault();
                    for (int i = 0; i < item.criteria.Count; i++)
                    {
                        var itemsubCategory = item.criteria[i];
                        bool canDelete = true;
                        if (i == 0)
                        {
                            canDelete = false;
                        }
                        string _value = string.Empty;
                        string _displayName = string.Empty;
                        string _valueValue = itemsubCategory.value;
                        // When a criterion has a display name, the row shows that name and keeps
                        // the stored value as the id. For example, value "12" with displayName
                        // "Grade 5" gives SelectedValue "Grade 5" and SelectedValueID "12".
                        // Without a display name, SelectedValue is "12" and the id stays empty.
                        if (!string.IsNullOrEmpty(itemsubCategory.displayName))
                        {
                            _valueValue = itemsubCategory.displayName;
                            _displayName = itemsubCategory.displayName;
                            _value = itemsubCategory.value;
                        }

                        createFilterItemList.Add(new CreateFilterItem { filterItemData = itemData.filters, Selecteddate = itemsubCategory.fromDate, SelectedEnddate = itemsubCategory.toDate, CanDelete = canDelete, SelectedProperty = itemsubCategory.label, SelectedOperator = itemsubCategory.selectedFilter, selectedType = itemsubCategory.type, SelectedValue = _valueValue, DisplayName = _displayName, SelectedValueID = _value });
                    }
                }
                // A new filter starts with one blank row. The date field is set to the placeholder
                // text, which the validators read as "no date".
                if (!IsFromEditFilter & IsAddfilter)
                {
                    createFilterItemList.Add(new CreateFilterItem { filterItemData = itemData.filters, Selecteddate = Resources.GetString(Resource.String.Filter_selectdate) });
                }
                // The bool operands use the non-short-circuit &, which gives the same result as &&
                // here. An edit with IsAddfilter redraws every row. All other cases call
                // SetFilterView, which draws only the last entry of the list.
                if (IsFromEditFilter & IsAddfilter)
                {
                    SetFilterViewEditView();
                }
                else
                {
                    SetFilterView();
                }
                lladdFilterControl.Visibility = ViewStates.Visible;
                llmainview.Visibility = ViewStates.Visible;
                loadingProgress.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Instance_UpdateRecipientsData", ex);
            }
        }
        /// <summary>
        /// Set Filter on Layout EditView
        /// </summary>
        private void SetFilterViewEditView()
        {
            try
            {
                lladdFilterControl.RemoveAllViews();
                for (int i = 0; i < createFilterItemList.Count; i++)
                {
                    AddSubGroupInfoView(i);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetFilterView", ex);

            }
        }
        /// <summary>
        /// Set Filter on Layout
        /// </summary>
        private void SetFilterView()
        {
            {
                try
                {
                    // The loop starts at Count - 1, so it runs exactly once for a non-empty list.
                    for (int i = createFilterItemList.Count - 1; i < createFilterItemList.Count; i++)
                    {
                        AddSubGroupInfoView(i);
                    }
                }
                catch (Exception ex)
                {
                    Comman.MintException(Class.SimpleName, "SetFilterView", ex);

                }
            }
        }
        /// <summary>
        /// Set data on layout
        /// </summary>
        public void AddSubGroupInfoView(int postion)
        {
            DynamicFilterView _DynamicFilterView;
            try
            {
                _DynamicFilterView = new DynamicFilterView(this, IsFromDashbordMessage);
                lladdFilterControl.AddView(_DynamicFilterView);

                var item = createFilterItemList[postion];
                // Dashboard rows get their FilterProperty and no filterItemData. They get no
                // delete handling and no position wiring.
                if (IsFromDashbordMessage)
                {
                    _DynamicFilterView.SetData(item.SelectedProperty, item.selectedType, item.SelectedOperator, item.SelectedValue, item.Selecteddate, item.SelectedEnddate, item.DisplayName, item.SelectedValueID, null, item.filterProperty);
                }
                else
                {
                    // Rows with CanDelete false, such as the first criterion in edit mode and new
                    // rows from Instance_UpdateRecipientsData, hide the delete control and the
                    // bottom area.
                    if (!item.CanDelete)
                    {
                        _DynamicFilterView.llDelete.Visibility = ViewStates.Gone;
                        _DynamicFilterView.rlbottomView.Visibility = ViewStates.Gone;
                    }
                    _DynamicFilterView.SetData(item.SelectedProperty, item.selectedType, item.SelectedOperator, item.SelectedValue, item.Selecteddate, item.SelectedEnddate, item.DisplayName, item.SelectedValueID, item.filterItemData, null);
                    // The row's index is stored both in the delete control's Tag and in
                    // SelectedFilterPosition. The click handler and the UpdateFilterView event use
                    // them to find the list entry.
                    _DynamicFilterView.llDelete.Tag = postion;
                    _DynamicFilterView.SelectedFilterPosition = postion;
                    _DynamicFilterView.llDelete.Click += (sender, e) =>
                    {
                        try
                        {
                            // The removal uses the tag's current value rather than the captured
                            // postion, because deleting an earlier row shifts this row's index.
                            int position = (int)((View)sender).Tag;
                            // The view and the list entry are removed at the same index to keep
                            // them aligned. The result count is hidden because it no longer
                            // matches the rows.
                            lladdFilterControl.RemoveViewAt(position);
                            createFilterItemList.RemoveAt(position);
                            txtsearchResultCount.Visibility = ViewStates.Gone;
                            // Renumbers every remaining row. For example, deleting index 1 of rows
                            // 0, 1, 2 turns the old row 2 into row 1, so its position and tag
                            // become 1.
                            for (int i = 0; i < lladdFilterControl.ChildCount; i++)
                            {
                                if (lladdFilterControl.GetChildAt(i) is DynamicFilterView childFilterView)
                                    childFilterView.SelectedFilterPosition = i;
                                lladdFilterControl.GetChildAt(i).FindViewById<LinearLayout>(Resource.Id.rlcancel).Tag = i;
                            }

                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "imgWebDelete.Click", ex);
                        }
                    };
                }
                // Removing before adding guards against a double subscription, which would run the
                // update twice for each change.
                _DynamicFilterView.UpdateFilterView -= DynamicFilterView_UpdateFilterView;
                _DynamicFilterView.UpdateFilterView += DynamicFilterView_UpdateFilterView;

            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "AddSubGroupInfoView", ex);
            }
        }

        /// <summary>
        /// Called when a row view changes. It copies every field of the row at position into
        /// createFilterItemList, which is the only source that validation and the payload builders
        /// read. It then refreshes the alert icons outside dashboard mode.
        /// </summary>
        private void DynamicFilterView_UpdateFilterView(int position, string strPtoperty, string selectedType, string strOprator, string strValueitem, string strDate, string strValueitemID, bool IsReset, string strEndDate)
        {
            try
            {
                createFilterItemList[position].SelectedProperty = strPtoperty;
                createFilterItemList[position].SelectedOperator = strOprator;
                createFilterItemList[position].SelectedValue = strValueitem;
                createFilterItemList[position].Selecteddate = strDate;
                createFilterItemList[position].selectedType = selectedType;
                createFilterItemList[position].SelectedValueID = strValueitemID;
                createFilterItemList[position].SelectedEnddate = strEndDate;
                if (!IsFromDashbordMessage)
                {
                    SetAlertVisibleGoneView();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "DynamicFilterView_UpdateFilterView", ex);
            }
        }
        /// <summary>
        /// Click handlers are attached here and detached in OnPause. The pairing keeps exactly one
        /// subscription per control across pause and resume cycles.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            llback.Click += Llback_Click;
            btnDone.Click += DoneBtn_Click;
            txtAddAnother.Click += TxtAddAnother_Click;
            btnApply.Click += BtnApply_Click;
        }

        /// <summary>
        /// async void handler. Exceptions from validation or from the request are caught and logged
        /// here, so they do not escape the click event.
        /// </summary>
        private async void BtnApply_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (isValidate())
                {
                    await applyFilterAsync();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "BtnApply_Click", ex);
            }
        }

        /// <summary>
        /// Appends a deletable blank row and draws only that row. It reads _itemData.filters, so it
        /// works only after Instance_UpdateRecipientsData has stored _itemData.
        /// </summary>
        private void TxtAddAnother_Click(object sender, EventArgs e)
        {
            try
            {
                IsCheckDuplicate = true;
                createFilterItemList.Add(new CreateFilterItem { CanDelete = true, filterItemData = _itemData.filters, Selecteddate = Resources.GetString(Resource.String.Filter_selectdate) });
                SetFilterView();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "TxtAddAnother_Click", ex);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            llback.Click -= Llback_Click;
            btnDone.Click -= DoneBtn_Click;
            txtAddAnother.Click -= TxtAddAnother_Click;
            btnApply.Click -= BtnApply_Click;
        }

        /// <summary>
        /// Unsubscribes from the shared APIClient instance so that it no longer calls back into
        /// this activity after it is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            APIClient.Instance.UpdateRecipientsData -= Instance_UpdateRecipientsData;
            base.OnDestroy();
        }

        /// <summary>
        /// In dashboard mode, it sets Comman.IsNotLoadAllTab before closing. Back, the back arrow
        /// and successful dashboard applies or saves all close the screen through this method.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsFromDashbordMessage)
            {
                Comman.IsNotLoadAllTab = true;
            }
            Finish();
            OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_left);
        }

        private void Llback_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Llback_Click", ex);
            }
        }

        /// <summary>
        /// Returns true when every row is complete, and always returns true in dashboard mode. A
        /// field counts as missing when it is null, empty or still equal to its placeholder
        /// resource text. A value is required only for rows whose type is set and is not "date". A
        /// start date is required only for type "date", and an end date only when the operator is
        /// "Between". On failure, it marks the bad rows and shows a toast.
        /// </summary>
        private bool isValidate()
        {
            bool IsPropertyMissing = createFilterItemList.Any(x => string.IsNullOrEmpty(x.SelectedProperty) || (!string.IsNullOrEmpty(x.SelectedProperty) && x.SelectedProperty.Equals(Resources.GetString(Resource.String.FilterPropertyAlertMessage))));
            bool IsOperatorMissing = createFilterItemList.Any(x => string.IsNullOrEmpty(x.SelectedOperator) || (!string.IsNullOrEmpty(x.SelectedOperator) && x.SelectedOperator.Equals(Resources.GetString(Resource.String.Filter_selectOperator))));
            // Rows with no type set pass the value check and the start date check. The property
            // and operator checks still apply to them.
            bool IsValueMissing = createFilterItemList.Any(x => !string.IsNullOrEmpty(x.selectedType) && !x.selectedType.Equals("date") && (string.IsNullOrEmpty(x.SelectedValue) || (!string.IsNullOrEmpty(x.SelectedValue) && x.SelectedValue.Equals(Resources.GetString(Resource.String.FilterValueAlertMessage)))));

            bool IsStartDateMissing = createFilterItemList.Any(x => !string.IsNullOrEmpty(x.selectedType) && x.selectedType.Equals("date") && 
            (string.IsNullOrEmpty(x.Selecteddate) || (!string.IsNullOrEmpty(x.Selecteddate) && x.Selecteddate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))));

            bool IsEndDateMissing = createFilterItemList.Any(x => !string.IsNullOrEmpty(x.SelectedOperator) && x.SelectedOperator.Equals("Between") && (string.IsNullOrEmpty(x.SelectedEnddate)
                || (!string.IsNullOrEmpty(x.SelectedEnddate) && x.SelectedEnddate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))));

            if (!IsFromDashbordMessage && (IsPropertyMissing || IsOperatorMissing || IsValueMissing || IsStartDateMissing || IsEndDateMissing))
            {
                // Marks the incomplete rows before the toast, so the user can see which rows need
                // attention.
                SetAlertVisibleGoneView();
                Util.CustomToast(this, Resources.GetString(Resource.String.DataDuplicatealertmessage));
                return false;
            }
            return true;
        }
        /// <summary>
        /// This Method is used for Property and Value remain blank
        /// </summary>
        private void SetAlertVisibleGoneView()
        {
            // Applies the same missing-field rules as isValidate, row by row. It reads list entry
            // i for view child i, so it depends on the two staying aligned.
            try
            {
                for (int i = 0; i < lladdFilterControl.ChildCount; i++)
                {
                    var imgAlert = lladdFilterControl.GetChildAt(i).FindViewById<ImageView>(Resource.Id.imgAlert);
                    var imgContactAlert = lladdFilterControl.GetChildAt(i).FindViewById<ImageView>(Resource.Id.imgContactAlert);
                    var rlcancel = lladdFilterControl.GetChildAt(i).FindViewById<LinearLayout>(Resource.Id.rlcancel);
                    string _propertyValue = createFilterItemList[i].SelectedProperty;
                    string _propertyOperator = createFilterItemList[i].SelectedOperator;
                    string _valueValue = createFilterItemList[i].SelectedValue;
                    string _DateValue = createFilterItemList[i].Selecteddate;
                    string _EndDateValue = createFilterItemList[i].SelectedEnddate;
                    string _SelectValueType = createFilterItemList[i].selectedType;
                    bool IsPropertyMissing = string.IsNullOrEmpty(_propertyValue) || (!string.IsNullOrEmpty(_propertyValue) && _propertyValue.Equals(Resources.GetString(Resource.String.FilterPropertyAlertMessage)));
                    bool IsOperatorMissing = string.IsNullOrEmpty(_propertyOperator) || (!string.IsNullOrEmpty(_propertyOperator) && _propertyOperator.Equals(Resources.GetString(Resource.String.Filter_selectOperator)));

                    bool IsValueMissing = !string.IsNullOrEmpty(_SelectValueType) && !_SelectValueType.Equals("date") && (string.IsNullOrEmpty(_valueValue) || (!string.IsNullOrEmpty(_valueValue) && _valueValue.Equals(Resources.GetString(Resource.String.FilterValueAlertMessage))));

                    bool IsDateMissing = !string.IsNullOrEmpty(_SelectValueType) && _SelectValueType.Equals("date") && (string.IsNullOrEmpty(_DateValue) || (!string.IsNullOrEmpty(_DateValue) &&  _DateValue.Equals(Resources.GetString(Resource.String.Filter_selectdate))));

                    bool IsEndDateMissing = !string.IsNullOrEmpty(_propertyOperator) && _propertyOperator.Equals("Between") && (string.IsNullOrEmpty(_EndDateValue) || (!string.IsNullOrEmpty(_EndDateValue) && _EndDateValue.Equals(Resources.GetString(Resource.String.Filter_selectdate))));

                    // Shows one of two alert icons on an incomplete row. imgContactAlert is used
                    // when the row's rlcancel view is visible, and imgAlert otherwise. A complete
                    // row has both icons hidden.
                    if (IsPropertyMissing || IsOperatorMissing || IsValueMissing || IsDateMissing || IsEndDateMissing)
                    {
                        if (rlcancel.Visibility == ViewStates.Visible)
                        {
                            imgContactAlert.Visibility = ViewStates.Visible;
                            imgAlert.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            imgAlert.Visibility = ViewStates.Visible;
                            imgContactAlert.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        imgContactAlert.Visibility = ViewStates.Gone;
                        imgAlert.Visibility = ViewStates.Gone;
                    }
                    // Any edit hides the result count, so a count from earlier criteria is never
                    // shown next to changed rows.
                    txtsearchResultCount.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetAlertVisibleGoneView", ex);
            }
        }

        /// <summary>
        /// After validation, it opens ShareTemplateDialog to collect a name. In edit mode the
        /// dialog is prefilled with the current filter name. saveFilterAsync takes that name and is
        /// public, and no code in this class calls it.
        /// </summary>
        private void DoneBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (isValidate())
                {
                    string strFilterTitle = string.Empty;
                    if (IsFromEditFilter)
                    {
                        strFilterTitle = SelectedFilterName;
                    }
                    ShareTemplateDialog alert = new ShareTemplateDialog(this, string.Empty, string.Empty, false, true, strFilterTitle);
                    alert.SetCancelable(false);
                    alert.Show();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "DoneBtn_Click", ex);
            }
        }
        /// <summary>
        /// Builds a {"filters": [...]} body from the rows. In dashboard mode, it fetches sent
        /// messages with that body and closes the screen. Otherwise, it asks APIClient for the
        /// matching recipients and shows the total count.
        /// </summary>
        private async System.Threading.Tasks.Task applyFilterAsync()
        {
            try
            {
                txtsearchResultCount.Visibility = ViewStates.Gone;
                loadingdialog = Util.GetProgressDialog(this, Resources.GetString(Resource.String.Progress_dialog_loading));
                JObject criterarequestdata = new JObject();
                JArray datalistrequestdata = new JArray();
                if (IsFromDashbordMessage)
                {
                    for (int i = 0; i < createFilterItemList.Count; i++)
                    {
                        var itemCategory = createFilterItemList[i];
                        if (!string.IsNullOrEmpty(itemCategory.selectedType))
                        {
                            // Dashboard mode sends only filled rows: "text" rows with a value and
                            // "date" rows with a real start date. Rows of any other type are
                            // dropped.
                            if ((itemCategory.selectedType.Equals("text") && !string.IsNullOrEmpty(itemCategory.SelectedValue) ) || (itemCategory.selectedType.Equals("date") && !string.IsNullOrEmpty(itemCategory.Selecteddate) && !itemCategory.Selecteddate.Equals(Resources.GetString(Resource.String.Filter_selectdate))))
                            {
                                JObject itemObj = new JObject();
                                itemObj.Add("label", itemCategory.SelectedProperty);
                                itemObj.Add("selectedFilter", itemCategory.SelectedOperator);
                                itemObj.Add("type", itemCategory.selectedType);
                                // When an id is present, the id goes in "value" and the shown text
                                // goes in "displayValue" for this request. The recipient and save
                                // payloads use the key "displayName" instead.
                                if (!string.IsNullOrEmpty(itemCategory.SelectedValueID) && !string.IsNullOrEmpty(itemCategory.SelectedValue))
                                {
                                    itemObj.Add("value", itemCategory.SelectedValueID);
                                    itemObj.Add("displayValue", itemCategory.SelectedValue);

                                }
                                else if (!string.IsNullOrEmpty(itemCategory.SelectedValue))
                                {
                                    itemObj.Add("value", itemCategory.SelectedValue);

                                }
                                if (!string.IsNullOrEmpty(itemCategory.Selecteddate) && !itemCategory.Selecteddate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))
                                {
                                    itemObj.Add("fromDate", itemCategory.Selecteddate);
                                }
                                if (!string.IsNullOrEmpty(itemCategory.SelectedEnddate) && !itemCategory.SelectedEnddate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))
                                {
                                    itemObj.Add("toDate", itemCategory.SelectedEnddate);
                                }
                                datalistrequestdata.Add(itemObj);
                            }
                        }
                    }
                    criterarequestdata.Add("filters", datalistrequestdata);
                    // int.Parse throws on empty or non-numeric offset or nextPage extras. The
                    // catch below logs the error and dismisses the dialog.
                    await APIClient.Instance.GetDashboardMessageAsync(GroupId, int.Parse(offset), int.Parse(nextPage), false, Util.DashboardType.Sent, "", criterarequestdata);
                    loadingdialog.Dismiss();
                    OnBackPressed();
                    return;
                }

                // Every row is sent here, since isValidate has already passed. For example, ids
                // "3,7" shown as "A,B" give "value":"3,7" and "displayName":"A,B", while a
                // text-only row "Smith" gives just "value":"Smith".
                for (int i = 0; i < createFilterItemList.Count; i++)
                {
                    var itemCategory = createFilterItemList[i];
                    JObject itemObj = new JObject();
                    itemObj.Add("label", itemCategory.SelectedProperty);
                    itemObj.Add("selectedFilter", itemCategory.SelectedOperator);
                    itemObj.Add("type", itemCategory.selectedType);
                    if (!string.IsNullOrEmpty(itemCategory.SelectedValueID) && !string.IsNullOrEmpty(itemCategory.SelectedValue))
                    {
                        itemObj.Add("value", itemCategory.SelectedValueID);
                        itemObj.Add("displayName", itemCategory.SelectedValue);
                    }
                    else if (!string.IsNullOrEmpty(itemCategory.SelectedValue))
                    {
                        itemObj.Add("value", itemCategory.SelectedValue);
                    }
                    // Date keys are added only for real dates, so a placeholder "select date" text
                    // is never sent as a date.
                    if (!string.IsNullOrEmpty(itemCategory.Selecteddate) && !itemCategory.Selecteddate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))
                    {
                        itemObj.Add("fromDate", itemCategory.Selecteddate);
                    }
                    if (!string.IsNullOrEmpty(itemCategory.SelectedEnddate) && !itemCategory.SelectedEnddate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))
                    {
                        itemObj.Add("toDate", itemCategory.SelectedEnddate);
                    }
                    datalistrequestdata.Add(itemObj);
                }
                criterarequestdata.Add("filters", datalistrequestdata);
                var response = await APIClient.Instance.RecipientsFilterAsync(GroupId, criterarequestdata, Util.IsDemo, false);
                loadingdialog.Dismiss();
                // A null response leaves the count hidden. The loading dialog has already been
                // dismissed above.
                if (response != null)
                {
                    txtsearchResultCount.Text = Util.GetCountString(response.totalCount, Resources.GetString(Resource.String.searchResultFoundMessage));
                    txtsearchResultCount.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                loadingdialog.Dismiss();
                Comman.MintException(Class.SimpleName, "applyFilterAsync", ex);
            }
        }
        /// <summary>
        /// Despite its name, it runs synchronously until the fire-and-forget call to saveFilter. It
        /// sends the group's whole filter list: every saved filter is copied, then the current rows
        /// are appended as a filter named strName.
        /// </summary>
        public void saveFilterAsync(string strName)
        {
            try
            {
                loadingdialog = Util.GetProgressDialog(this, Resources.GetString(Resource.String.Progress_dialog_loading));
                loadingdialog.Show();
                JObject criterarequestdata = new JObject();
                JArray datalistrequestdata = new JArray();
                if (lstFilterData != null && lstFilterData.Count > 0)
                {
                    for (int i = 0; i < lstFilterData.Count; i++)
                    {
                        var item = lstFilterData[i];
                        // In edit mode, the saved filter named SelectedFilterName is left out, so
                        // the appended copy replaces it. If SelectedFilterName is empty in edit
                        // mode, no saved filter is copied at all.
                        if (!IsFromEditFilter || (!string.IsNullOrEmpty(SelectedFilterName) && !SelectedFilterName.Equals(item.name)))
                        {
                            JObject itemObj = new JObject();
                            JArray itemcriteria = new JArray();
                            for (int j = 0; j < item.criteria.Count; j++)
                            {
                                var criteria = item.criteria[j];
                                JObject criteriaObj = new JObject();
                                criteriaObj.Add("label", criteria.label);
                                criteriaObj.Add("selectedFilter", criteria.selectedFilter);
                                criteriaObj.Add("type", criteria.type);
                                criteriaObj.Add("value", criteria.value);
                                // Display names and real dates are copied only when present,
                                // matching the shape produced for the new rows below.
                                if (!string.IsNullOrEmpty(criteria.displayName))
                                {
                                    criteriaObj.Add("displayName", criteria.displayName);
                                }
                                if (!string.IsNullOrEmpty(criteria.fromDate) && !criteria.fromDate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))
                                {
                                    criteriaObj.Add("fromDate", criteria.fromDate);
                                }
                                if (!string.IsNullOrEmpty(criteria.toDate) && !criteria.toDate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))
                                {
                                    criteriaObj.Add("toDate", criteria.toDate);
                                }
                                itemcriteria.Add(criteriaObj);
                            }
                            itemObj.Add("criteria", itemcriteria);
                            itemObj.Add("name", item.name);
                            datalistrequestdata.Add(itemObj);
                        }

                    }
                }

                // The current rows are serialized the same way as in applyFilterAsync. They are
                // always added last under the given name.
                JObject itemFinalObj = new JObject();
                JArray itemFinalcriteria = new JArray();
                for (int i = 0; i < createFilterItemList.Count; i++)
                {
                    var itemCategory = createFilterItemList[i];
                    JObject itemObj = new JObject();
                    itemObj.Add("label", itemCategory.SelectedProperty);
                    itemObj.Add("selectedFilter", itemCategory.SelectedOperator);
                    itemObj.Add("type", itemCategory.selectedType);
                    if (!string.IsNullOrEmpty(itemCategory.SelectedValueID) && !string.IsNullOrEmpty(itemCategory.SelectedValue))
                    {
                        itemObj.Add("value", itemCategory.SelectedValueID);
                        itemObj.Add("displayName", itemCategory.SelectedValue);
                    }
                    else if (!string.IsNullOrEmpty(itemCategory.SelectedValue))
                    {
                        itemObj.Add("value", itemCategory.SelectedValue);
                    }
                    if (!string.IsNullOrEmpty(itemCategory.Selecteddate) && !itemCategory.Selecteddate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))
                    {
                        itemObj.Add("fromDate", itemCategory.Selecteddate);
                    }
                    if (!string.IsNullOrEmpty(itemCategory.SelectedEnddate) && !itemCategory.SelectedEnddate.Equals(Resources.GetString(Resource.String.Filter_selectdate)))
                    {
                        itemObj.Add("toDate", itemCategory.SelectedEnddate);
                    }
                    itemFinalcriteria.Add(itemObj);
                }
                itemFinalObj.Add("criteria", itemFinalcriteria);
                itemFinalObj.Add("name", strName);
                datalistrequestdata.Add(itemFinalObj);
                criterarequestdata.Add("filters", datalistrequestdata);

                saveFilter(criterarequestdata, strName);
            }
            catch (Exception ex)
            {
                loadingdialog.Dismiss();
                Comman.MintException(Class.SimpleName, "saveFilterAsync", ex);
            }
        }

        /// <summary>
        /// Sends the full filter list built by saveFilterAsync. The payload parameter hides the
        /// field of the same name. The loading dialog is dismissed in every outcome.
        /// </summary>
        public async void saveFilter(JObject payload, string strName)
        {
            try
            {
                bool response = await APIClient.Instance.CreateFilterDataAsync(GroupId, payload, Util.IsDemo, false, strName, IsFromSubGroup);
                loadingdialog.Dismiss();
                // Only a true response shows the confirmation toast and closes the screen. A false
                // response leaves the user on the screen with the rows unchanged.
                if (response)
                {
                    Util.CustomToast(this, Resources.GetString(Resource.String.filterCreationMessage));
                    OnBackPressed();
                }

            }
            catch (Exception ex)
            {
                loadingdialog.Dismiss();
                Comman.MintException(Class.SimpleName, "saveFilter", ex);
            }
        }
    }
}
