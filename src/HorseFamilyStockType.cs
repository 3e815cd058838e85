/*
 * Holds 62 integer slots named by titi and haha paths of one to five segments. SetStockTypeName
 * turns an integer into the matching member name of Define.SPRITE_NAME_HORSE_BLOOD_TYPE, or an
 * empty string. The method reads no field: it uses only its parameter, so it can be called on any
 * instance.
 */
using System;

public class HorseFamilyStockType : DataRow
{
    /// <summary>
    /// The slot count doubles per level, 2, 4, 8, 16 and 32 names, and each longer name extends a
    /// shorter one by a final titi or haha. HorseFamilyTextColor repeats the same 62 names.
    /// </summary>
    public int titi;                       
    public int haha;                       
    public int titi_titi;                  
    public int titi_haha;                  
    public int haha_titi;                  
    public int haha_haha;                  
    public int titi_titi_titi;             
    public int titi_titi_haha;             
    public int titi_haha_titi;             
    public int titi_haha_haha;             
    public int haha_titi_titi;             
    public int haha_titi_haha;             
    public int haha_haha_titi;             
    public int haha_haha_haha;             
    public int titi_titi_titi_titi;        
    public int titi_titi_titi_haha;        
    public int titi_titi_haha_titi;        
    public int titi_titi_haha_haha;        
    public int titi_haha_titi_titi;        
    public int titi_haha_titi_haha;        
    public int titi_haha_haha_titi;        
    public int titi_haha_haha_haha;        
    public int haha_titi_titi_titi;        
    public int haha_titi_titi_haha;        
    public int haha_titi_haha_titi;        
    public int haha_titi_haha_haha;        
    public int haha_haha_titi_titi;        
    public int haha_haha_titi_haha;        
    public int haha_haha_haha_titi;        
    public int haha_haha_haha_haha;        
    public int titi_titi_titi_titi_titi;   
    public int titi_titi_titi_titi_haha;   
    public int titi_titi_titi_haha_titi;   
    public int titi_titi_titi_haha_haha;   
    public int titi_titi_haha_titi_titi;   
    public int titi_titi_haha_titi_haha;   
    public int titi_titi_haha_haha_titi;   
    public int titi_titi_haha_haha_haha;   
    public int titi_haha_titi_titi_titi;   
    public int titi_haha_titi_titi_haha;   
    public int titi_haha_titi_haha_titi;   
    public int titi_haha_titi_haha_haha;   
    public int titi_haha_haha_titi_titi;   
    public int titi_haha_haha_titi_haha;   
    public int titi_haha_haha_haha_titi;   
    public int titi_haha_haha_haha_haha;   
    public int haha_titi_titi_titi_titi;   
    public int haha_titi_titi_titi_haha;   
    public int haha_titi_titi_haha_titi;   
    public int haha_titi_titi_haha_haha;   
    public int haha_titi_haha_titi_titi;   
    public int haha_titi_haha_titi_haha;   
    public int haha_titi_haha_haha_titi;   
    public int haha_titi_haha_haha_haha;   
    public int haha_haha_titi_titi_titi;   
    public int haha_haha_titi_titi_haha;   
    public int haha_haha_titi_haha_titi;   
    public int haha_haha_titi_haha_haha;   
    public int haha_haha_haha_titi_titi;   
    public int haha_haha_haha_titi_haha;   
    public int haha_haha_haha_haha_titi;   
    public int haha_haha_haha_haha_haha;   

    /// <summary>
    /// Members take the implicit values 0, 1 and 2 in declaration order.
    /// </summary>
    public enum BloodType
    {
        None,
        Nomarl,
        Special,
    }

    public string SetStockTypeName(int type)
    {
        // Enum.GetName returns null when no member of the sprite enum has this value, and the
        // method then returns the empty text instead.
        string spriteName = Enum.GetName(typeof(Define.SPRITE_NAME_HORSE_BLOOD_TYPE), type);
        string text = string.Empty;

        if (spriteName != null)
            return spriteName.ToString();
        else
            return text;
    }
}
