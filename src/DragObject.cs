using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lớp đại diện cho tất cả sản phẩm trong nông trại
/// </summary>
public class DragObject : MonoBehaviour
{
    public const float SELECTED_SYMBOL_Y = 0.15f;
    /// <summary>
    /// Objects are lifted 0.1 above SELECTED_SYMBOL_Y while being edited, so they sit visibly above
    /// the selection marker.
    /// </summary>
    public const float SELECTED_Y = 0.25f; // = 0.15f + 0.1f					// độ của đối tượng khi được chọn
    public const float DEFAULT_Y = 0.15f;						// độ cao của đối tượng khi để trên bàn
    public const float DEFAULT_Y_FARMGRID = 0.13f;
    public static readonly Vector3 DEFAULT_POSITION = new Vector3(1.5f, 0.35f, 1.5f); // vị trí mặc định

    #region Const

    // Kích thước (2d batching) icon sink/cooking
    protected Vector2 ICON_SIZE = new Vector2(160, 160);

    #endregion

    #region Field

    [SerializeField]
    protected BoxCollider[] objectsCollider;
    [SerializeField]
    protected bool upgradeable = true;				// nếu đối tượng này có thể upgrade tới 1 cấp cao hơn
    [SerializeField]
    protected bool selectable = true;				// cho phép chọn đối tượng này hay không? Nếu cho phép thì khi click chuột vào nhân vật sẽ được chọn
    [SerializeField]
    protected bool dragable = true;					// cho phép thay đổi vị trí của đối tượng hay không? Nếu cho phép thì khi đối tượng đang được chọn, click chuột vào vị trí mới sẽ chuyển tới vị trí đó
    [SerializeField]
    protected bool canShowInfo = true;              // cho phép hiển thị thông tin khi có nhân vật đứng bên cạnh hay không? Nếu cho phép thì nút chức năng sẽ xuất hiện

    [SerializeField]
    protected bool isShowInfo = true;               // hiển thị thông tin ?

    [SerializeField]
    public bool hasShowEffectWithoutData; //data = null => finished

    [HideInInspector]
    public FacilityEntity data;					// database chứa thông tin về sản phẩm

    // Vị trí cũ của sản phẩm cũ khi đổi trạng thái
    protected Vector3 originalPos;					// toạ độ x, z của đối tượng
    protected int originalRotate;					// góc quay của đối tượng tính bằng 90 độ

    protected int squareNumber;						// số đơn vị nông trại mà đối tượng này chiếm câu số nguyên

    [HideInInspector]
    protected int productNumber;					// số lượng sản phẩm tích luỹ trong nông trại. Ví dụ số gà, lượng dầu

    /// <summary>
    /// Trạng thái hiện tại của đối tượng
    /// </summary>
    protected BuildingState buidingState;
    protected GameObject havestPopup = null;
    protected GameObject finishPopup = null;
    protected bool selected;							// có đang được chọn hay không
    protected Vector2 cornerSquare;						// toạ độ trái trên phía trên của diện tích mà đối tượng này chiếm giữ
    protected Vector2 squareSize;						// kích thước vùng mà đối tượng chiếm giữ, số nguyên

    // Danh sách các đối tượng effect đang hiển thị thuộc về lớp cha là DragObject
    protected List<GameObject> effects = new List<GameObject>();

    // Danh sách các đối tượng effect3D đang hiển thị thuộc về lớp cha là DragObject
    protected List<GameObject> effects3D = new List<GameObject>();

    // Có được đặt xuống tại vị trí hiện tại hay không
    protected bool canPutDown = true;

    #endregion

    #region Property

    public bool Selectable
    {
        get { return selectable; }
        set { selectable = value; }
    }

    public bool Dragable
    {
        get { return dragable; }
        set { dragable = value; }
    }

    public bool CanShowInfo
    {
        get { return canShowInfo; }
        set { canShowInfo = value; }
    }

    public bool IsShowInfo
    {
        get { return isShowInfo; }
        set { isShowInfo = value; }
    }

    public int ProductNumber
    {
        get { return productNumber; }
        set { productNumber = value; }
    }

    public int MaxCollect
    {
        get { return data.max_storage; }
    }

    public int SquareNumber
    {
        get { return squareNumber; }
        set { squareNumber = value; }
    }

    public Vector2 SquareSize
    {
        get { return squareSize; }
        set { squareSize = value; }
    }

    public Vector2 CornerSquare
    {
        get { return cornerSquare; }
        set { cornerSquare = value; }
    }

    public bool Selected
    {
        get { return selected; }
        set
        {
            // Deselecting always ends editing, dropping the object back to SELECTED_SYMBOL_Y and
            // hiding the marker; selecting does nothing more by itself.
            selected = value;
            if (!selected)
            {
                FinishEdit();
            }
        }
    }

    public Vector3 OriginalPos
    {
        get { return originalPos; }
        set { originalPos = value; }
    }

    public int OriginalRotate
    {
        get { return originalRotate; }
        set { originalRotate = value; }
    }

    #endregion

    #region Public method

    /// <summary>
    /// Chỉnh sửa đối tượng. Khi di chuyển hoặc xoay, thì cần gọi hàm này.
    /// Tức là tất cả các thay đổi liên quan đến toạ độ của đối tượng đều cần gọi hàm này
    /// </summary>
    public void OnEdit()
    {
        // Placement validity is recomputed before the marker is drawn so the marker reflects the
        // current position.
        canPutDown = CanPutDown();
        Vector3 selectedSymbolPos = this.gameObject.transform.position;
        selectedSymbolPos.y = SELECTED_SYMBOL_Y;
        // The marker is placed at the object's current x and z before the object is raised, so
        // both share the same footprint position.
        HomeManager.Instance.DisplaySelectedSymbol(this, selectedSymbolPos, canPutDown);
        Vector3 pos = selectedSymbolPos;
        pos.y = SELECTED_Y;
        this.gameObject.transform.position = pos;
    }

    /// <summary>
    /// Kết thúc quá trình chỉnh sửa
    /// </summary>
    public void FinishEdit()
    {
        canPutDown = true;
        Vector3 pos = this.gameObject.transform.position;
        pos.y = SELECTED_SYMBOL_Y;
        this.gameObject.transform.position = pos;
        HomeManager.Instance.HideSelectedSymbol();
    }

    /// <summary>
    /// Thay đổi vị trí của đối tượng
    /// </summary>
    /// <param name="pos"></param>
    public void OnDrag(Vector3 pos)
    {
        if (selected)
        {
            SetPosition(pos);
            OnEdit();
        }
    }

    /// <summary>
    /// Thay đổi toạ độ của đối tượng ngay lập tức
    /// </summary>
    /// <param name="pos"></param>
    /// 
    public void SetPosition(Vector3 pos)
    {
        // The position snaps to the grid: the corner cell is derived from the raw point and the
        // transform is taken from that cell, not from pos.
        CornerSquare = HomeManager.GetCornerFromPosition(pos, SquareSize);
        this.transform.position = HomeManager.GetPosition(CornerSquare, SquareSize);
        // Stored coordinates are truncated from the corner vector; they stay consistent with
        // CornerSquare only as long as it holds whole numbers.
        data.facility_x = (int)CornerSquare.x;
        data.facility_y = (int)CornerSquare.y;
    }

    public bool IsTreeAround()
    {
        return (data.facility_type == 999);
    }

    public virtual void SetCorner(Vector2 corner)
    {
        CornerSquare = corner;
        this.transform.position = HomeManager.GetPosition(CornerSquare, SquareSize);
        data.facility_x = (int)corner.x;
        data.facility_y = (int)corner.y;
    }

    /// <summary>
    /// Hiển thị thanh thông tin của đối tượng
    /// </summary>
    public virtual void ShowHUD() { }

    /// <summary>
    /// Ẩn thanh thông tin của đối tượng
    /// </summary>
    public virtual void HideHUD() { }

    /// <summary>
    /// Bắt đầu upgrade 
    /// </summary>
    public virtual void StartUpgrade() { }

    public virtual void StartCreate() { }

    public virtual void FinishCreate() { }

    /// <summary>
    /// Kết thúc quá trình upgrade
    /// </summary>
    public virtual void FinishUpgrade() { }

    /// <summary>
    /// Bắt đầu quá trình phục hồi
    /// </summary>
    public virtual void StartRestore() { }

    /// <summary>
    /// Phục hồi xong
    /// </summary>
    public virtual void FinishRestore() { }

    /// <summary>
    /// Bắt đầu truyền animation thu hoạch (hiện tại chỉ áp dụng cho bắp ngô)
    /// </summary>
    public virtual void StartHavest() { }

    /// <summary>
    /// Thiết lập dữ liệu cho đối tượng
    /// </summary>
    public virtual void SetData(DataRow mData) { }

    public virtual void UpdateOriginalPos()
    {
        if (IsTreeAround())
        {
            // Tree-around objects are nudged 0.15 along z and x according to the parity of their
            // cell, so neighbouring trees do not line up exactly.
            if (Mathf.Abs(data.facility_x) % 2 == 0)
            {
                this.transform.position += Vector3.forward * 0.15f;
            }
            else
            {
                this.transform.position -= Vector3.forward * 0.15f;
            }

            if (Mathf.Abs(data.facility_y) % 2 == 0)
            {
                this.transform.position += Vector3.right * 0.15f;
            }
            else
            {
                this.transform.position -= Vector3.right * 0.15f;
            }

            // Cells left of or above the map's top-left are pushed further outward, 0.65 per cell
            // on x and 0.5 per cell on z.
            if (data.facility_x < HomeManager.Instance.UserMap.topleft_x)
            {
                this.transform.position -= Vector3.right * 0.65f * Mathf.Abs(HomeManager.Instance.UserMap.topleft_x - data.facility_x);
            }

            if (data.facility_y < HomeManager.Instance.UserMap.topleft_y)
            {
                this.transform.position -= Vector3.forward * 0.5f * Mathf.Abs(HomeManager.Instance.UserMap.topleft_y - data.facility_y);
            }

            // Cells past the right or bottom edge move outward by only 0.175 per cell beyond the
            // last column or row.
            if (data.facility_x > HomeManager.Instance.UserMap.topleft_x + HomeManager.Instance.UserMap.width - 1)
            {
                this.transform.position += Vector3.right * 0.175f * Mathf.Abs(HomeManager.Instance.UserMap.topleft_x + HomeManager.Instance.UserMap.width - 1 - data.facility_x);
            }

            if (data.facility_y > HomeManager.Instance.UserMap.topleft_y + HomeManager.Instance.UserMap.height - 1)
            {
                this.transform.position += Vector3.forward * 0.175f * Mathf.Abs(HomeManager.Instance.UserMap.topleft_y + HomeManager.Instance.UserMap.height - 1 - data.facility_y);
            }
        }

        // Whatever the offsets, the resulting transform becomes the stored original position that
        // edits return to.
        originalPos = this.transform.position;
        originalRotate = data.facility_rotate;
    }

    public virtual bool CanPutDown()
    {
        MapStatus map = HomeManager.Instance.UserMap;
        // The footprint must fit inside [topleft, topleft + size) on both axes; for example width
        // 20 from x 0 allows corner x + size x up to 20.
        if (CornerSquare.x + SquareSize.x > map.topleft_x + map.width)
        {
            return false;
        }

        if (CornerSquare.x < map.topleft_x)
        {
            return false;
        }

        if (CornerSquare.y + SquareSize.y > map.topleft_y + map.height)
        {
            return false;
        }

        if (CornerSquare.y < map.topleft_y)
        {
            return false;
        }

        // The bounds checks run first; overlap checking through HomeManager is reached only for
        // footprints inside the map.
        if (!HomeManager.Instance.IsValidPosition(this))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Huỷ bỏ đối tượng này
    /// </summary>
    public virtual void Destroy() { }

    public virtual void SetRotate(int rotate) { }

    public virtual void SetRotate(int rotate, bool updatePos) { }

    /// <summary>
    /// Cập nhật lại collider khi đối tượng đổi hình dạng
    /// </summary>
    public virtual void UpdateCollider() { }

    public virtual bool NeedToUpgrade()
    {
        return false;
    }

    public virtual bool NeedToFinish()
    {
        return false;
    }

    public virtual Vector3 GetScreenPos()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Hiển thị 1 hiệu ứng có sẵn nằm ở trong thư mục Prefabs/Effect/Farm
    /// </summary>
    /// <param name="effectName"></param>
    public virtual GameObject ShowEffect(string effectName, float time)
    {
        // Entries for effects already destroyed by their timer become null and are pruned before
        // lookup, so a name can be shown again.
        effects.RemoveAll(obj => obj == null);
        GameObject effect = effects.Find(obj => obj != null && obj.name == effectName);
        if (effect == null)
        {
            // A new 2D effect is parented to the UI root and placed at GetScreenPos, which returns
            // zero unless a subclass overrides it.
            effect = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Effect/Farm/" + effectName, true)) as GameObject;
            effect.name = effectName;
            effect.transform.parent = UIRoot.Instance.transform;
            effect.transform.localScale = Vector3.one;
            effect.transform.position = GetScreenPos();
            effects.Add(effect);
        }

        effect.SetActive(true);

        // Each call schedules destruction after time seconds, including calls that reuse an
        // existing effect.
        Destroy(effect, time);

        return effect;
    }

    public virtual GameObject ShowEffect3D(string effectName, float time)
    {
        effects3D.RemoveAll(obj => obj == null);
        GameObject effect = effects3D.Find(obj => obj != null && obj.name == effectName);
        if (effect == null)
        {
            effect = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Effect/Farm/" + effectName, true)) as GameObject;
            effect.name = effectName;
            // 3D effects are parented to this object and centred on it, so they follow it when
            // dragged.
            effect.transform.parent = transform;
            effect.transform.localScale = Vector3.one;
            effect.transform.localPosition = Vector3.zero;
            effects3D.Add(effect);
        }

        effect.SetActive(true);

        Destroy(effect, time);

        return effect;
    }

    /// <summary>
    /// Ẩn đi hiệu ứng
    /// </summary>
    /// <param name="effectName"></param>
    public virtual void HideEffect(string effectName)
    {
        // An effect name is removed from both the 2D and 3D lists; when nothing matches, the null
        // lookup result is what gets removed and destroyed.
        effects.RemoveAll(obj => obj == null);
        GameObject effect = effects.Find(obj => obj != null && obj.name == effectName);
        effects.Remove(effect);
        DestroyImmediate(effect);

        effects3D.RemoveAll(obj => obj == null);
        effect = effects3D.Find(obj => obj != null && obj.name == effectName);
        effects3D.Remove(effect);
        DestroyImmediate(effect);
    }

    protected int VERTICES_PER_TRIANGLES = 3; // mỗi tam giác gồm có 3 vertices
    public int GetTriangles()
    {
        MeshFilter[] filters = gameObject.GetComponentsInChildren<MeshFilter>();
        int totalTriangles = 0;
        foreach (MeshFilter filter in filters)
        {
            // mỗi meshfilter quan tâm số lượng vertices
            if (filter.mesh != null)
            {
                // Mesh.triangles holds three indices per triangle, so 36 indices count as 12
                // triangles.
                totalTriangles += filter.mesh.triangles.Length / VERTICES_PER_TRIANGLES;
            }
        }
        return totalTriangles;
    }

    public virtual void FinishHavest(HavestResultEntity result)
    {
    }

    public bool CanHavest()
    {
        // Harvest requires a havest_type other than "NONE" and a stock that is positive and at
        // least min_storage; with min_storage 5 and 4 products, harvest is refused.
        if (data.havest_type == "NONE")
        {
            return false;
        }
        else if (productNumber <= 0)
        {
            return false;
        }
        else if (productNumber < data.min_storage)
        {
            return false;
        }

        return true;
    }

    public bool CanHavestCook()
    {
        if (data.havest_type == "COMBINE_ITEM")
        {
            // One finished item is enough for cooking output to be collectable.
            foreach (ItemComposeCookingEntity item in data.itemCookingList)
            {
                if (item.finished)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool IsCooking()
    {
        if (data.facility_type == 61 && data.itemCookingList.Count > 0)
        {
            return true;
        }
        return false;
    }

    public bool CanFinish()
    {
        if (buidingState != BuildingState.WaitingFinish)
        {
            return false;
        }

        return true;
    }

    public bool IsTapOnPopupIcon(Vector2 fingerPos)
    {
        if (IsTapOnHavestPopup(fingerPos))
        {
            return true;
        }

        if (IsTapOnFinishPopup(fingerPos))
        {
            return true;
        }

        return false;
    }

    private bool IsTapOnHavestPopup(Vector2 fingerPos)
    {
        // A popup counts only when it exists and is itself active; activeSelf ignores the state of
        // its parents.
        if (havestPopup == null)
        {
            return false;
        }

        if (!havestPopup.activeSelf)
        {
            return false;
        }

        return IsTapOnIcon(fingerPos, havestPopup.transform.position);
    }

    private bool IsTapOnFinishPopup(Vector2 fingerPos)
    {
        if (finishPopup == null)
        {
            return false;
        }

        if (!finishPopup.activeSelf)
        {
            return false;
        }
        return IsTapOnIcon(fingerPos, finishPopup.transform.position);
    }

    private bool IsTapOnIcon(Vector2 fingerPos, Vector3 popupPos)
    {
        // The hit test is an axis-aligned box of ICON_SIZE in screen pixels around the projected
        // popup; with 160x160 a tap up to 80 pixels off on each axis still hits.
        Vector3 convertPos = HomeGUIManager.Instance.WorlPointToScreen(popupPos);
        float intaceX = convertPos.x - fingerPos.x;
        float intaceY = convertPos.y - fingerPos.y;
        float halfHeight = (ICON_SIZE.y / 2);
        float halfWidth = (ICON_SIZE.x / 2);
        if (Mathf.Abs(intaceX) > halfWidth || Mathf.Abs(intaceY) > halfHeight)
        {
            return false;
        }
        return true;
    }

    public bool CanGenPathAround()
    {
        if (data.facility_type == 2)
        {
            return false;
        }
        else if (IsTreeAround())
        {
            return false;
        }

        return true;
    }

    public bool IsHouse()
    {
        if (data.facility_type == 2)
        {
            return false;
        }
        return true;
    }

    public bool Is3LHouse()
    {
        return data.Is3LHouse();
    }

    public virtual Rect[] GetComplexRects()
    {
        return new Rect[] { new Rect(CornerSquare.x, CornerSquare.y, SquareSize.x, SquareSize.y) };
    }

    public virtual void AutoFinish()
    {
    }

    #endregion

    public void SetPostionInView()
    {
        StartCoroutine(_CheckPosition());
    }

    private IEnumerator _CheckPosition()
    {
        // The check waits until the end of the frame so the position and camera are settled before
        // visibility is tested.
        yield return new WaitForEndOfFrame();
        if (!HomeCamera.Instance.CheckPositionInView(this.transform.position))
        {
            // An object that is off screen is dragged to DEFAULT_POSITION, which does nothing
            // unless it is currently selected, and then the paths are rebuilt.
            OnDrag(DEFAULT_POSITION);

            // Rebuild
            MapManager.Instance.UpdatePaths();
        }
    }

    /// <summary>
    /// Kiểm tra vị trí nếu đặt đối tượng hiện tại lên có đè vào ô trống này không
    /// </summary>
    /// <param name="cellX">X-Axis cell</param>
    /// <param name="cellY">Y-Axis cell</param>
    /// <returns></returns>
    public virtual bool IsGapCellInSquare(int cellX, int cellY)
    {
        return false;
    }

}
