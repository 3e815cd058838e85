/// <summary>
/// Supplies the description text for a login stamp item: the item's full name, followed by a
/// newline and its description when that is non-empty. It is empty when there is no component or no
/// data.
/// </summary>
public class LoginStampDescrptionDialogManager : DialogDescriptionPopup<LoginStampItem>
{
    protected override string Description
    {
        get
        {
            if (GetGenericComponent != null)
            {
                LoginStampItemEntity entity = GetGenericComponent.data;
                return (entity == null)
                    ? string.Empty : GetGenericComponent.GetFullNameItem()
                    + ((!string.IsNullOrEmpty(entity.description)) ? "\n" + entity.description : string.Empty);
            }
            return string.Empty;
        }
    }
}
