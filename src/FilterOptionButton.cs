/*
 * A toggle button for one filter option. Pressing it flips the selected state, stores that state
 * in the option's isDefault flag and reports the change to its OptionMultiFilterHorse. CheckBlock
 * blocks the option when a key from optionLockedBy is among the manager's current filters; presses
 * are then ignored and the title turns grey. CreateOption builds the button from a prefab and sets
 * it up, which must happen before any press.
 */
using UnityEngine;

public class FilterOptionButton : GUIButton
{
    [SerializeField]
    UILabel lbTitle;
    [SerializeField]
    GameObject backgroundOnChoose;

    OptionMultiFilterHorse filterManager;
    FilterOptionEntity data;
    bool _isSelected, _isBlock;

    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }
    }

    public FilterOptionEntity DataEntity
    {
        get
        {
            return data;
        }
    }

    public override void OnButtonPress()
    {
        if (_isBlock)
        {
            return;
        }
        // The background's visibility holds the current state, so the new state is its opposite.
        ChangeOption(!backgroundOnChoose.activeSelf);
        filterManager.OnFilterChanged(this, IsSelected);
    }

    public void ChangeOption(bool isSelect)
    {
        _isSelected = isSelect;
        // Writing isDefault means that a button later created from the same entity starts out
        // selected in CreateOption.
        data.isDefault = isSelect;
        backgroundOnChoose.SetActive(isSelect);
    }

    public void CheckBlock()
    {
        var listFilter = filterManager.GetListFilter();
        // The option is blocked when any of its locking keys is found in the manager's current
        // filter list.
        _isBlock = DataEntity.optionLockedBy.Find(p => listFilter.Contains(p)) != null;
        Utils.ChangeWidgetColor(lbTitle.transform, _isBlock ? Color.gray : Color.white);
    }

    public void SetOption(FilterOptionEntity data, OptionMultiFilterHorse filterManager)
    {
        this.filterManager = filterManager;
        this.data = data;
        lbTitle.text = data.displayName;
        gameObject.name = data.keyName;
    }

    public static FilterOptionButton CreateOption(Transform parent, FilterOptionEntity data, OptionMultiFilterHorse filterManager)
    {
        var go = Instantiate(ResourcesManager.Load("Prefabs/ListHorse/FilterContentItem")) as GameObject;
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        var filterComponent = go.GetComponent<FilterOptionButton>();
        filterComponent.SetOption(data, filterManager);
        if (data.isDefault)
        {
            filterComponent.ChangeOption(true);
        }
        return filterComponent;
    }
}
