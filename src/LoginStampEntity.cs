/*
 * Data row for login stamp progress: active flag, days left, current card and view, images, the
 * next rank, the stamp item list and the next card present.
 */
using System.Collections.Generic;
public class LoginStampEntity : DataRow
{
    public bool active;

    public int remain_days;

    public int current_card;

    public int current_view;

    public string img_description;

    public string char_img_url;

    public int next_card_got;

    public LoginStampNextRankEntity nextRank;

    public List<LoginStampItemEntity> itemList;

    public LoginStampItemEntity presents_next_card;
}
