/// <summary>
/// Plain data row of 62 public int fields with the same names as HorseFamilyStockType, so a value
/// for a given titi and haha path sits under one field name in both objects. Names grow one segment
/// per level: two single names, then 4, 8, 16 and 32 longer ones, each extending a shorter name by
/// a final titi or haha. It has no logic, so any int is accepted, including negatives, and a field
/// that is never assigned stays 0.
/// </summary>
public class HorseFamilyTextColor : DataRow
{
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
}
