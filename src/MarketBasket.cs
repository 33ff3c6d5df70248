/*
 * Sells shop items and buys tools that are dropped into this basket's trigger, working on the
 * shared ShopManager state. An LBFShopItem adds its value to Money and is then deleted through its
 * Delete coroutine toward the basket position. It pays in full for the first two sales and a fifth
 * of its value after that. A Tool is bought only if no purchase is flagged yet and Money covers
 * ToolValue; otherwise it is snapped back and an error message is shown.
 */
using UnityEngine;

public class MarketBasket : MonoBehaviour
{
    public AudioClip ErrorSound;

    /// <summary>
    /// Zeroed only in Start, so sales keep counting for the basket's whole life.
    /// </summary>
    private int soldItemAmount;

    private void Start()
    {
        soldItemAmount = 0;
    }

    /// <summary>
    /// Must run after the new X position is added in OnTriggerEnter2D, because it overwrites that
    /// last entry; for tool ids 9, 19 and 29 it also increments TableMode.
    /// </summary>
    private void DeskControl(Tool tool)
    {
        if (tool.ToolId == 9)
        {
            ShopManager.Instance.TableMode++;
            ShopManager.Instance.ToolPositionsX[ShopManager.Instance.ToolPositionsX.Count - 1] = -10000;
        }
        else if (tool.ToolId == 19)
        {
            ShopManager.Instance.TableMode++;
            ShopManager.Instance.ToolPositionsX[ShopManager.Instance.ToolPositionsX.Count - 1] = -100000;
        }
        else if (tool.ToolId == 29)
        {
            ShopManager.Instance.TableMode++;
            ShopManager.Instance.ToolPositionsX[ShopManager.Instance.ToolPositionsX.Count - 1] = -1000000;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent(out LBFShopItem shopItem))
        {
            // Example: ItemValue 100 gives +100 on the first and second sale, then +20 on the
            // third and every later one.
            soldItemAmount++;
            if (soldItemAmount < 3)
            {
                ShopManager.Instance.Money += shopItem.ItemValue;
            }
            else
            {
                ShopManager.Instance.Money += shopItem.ItemValue / 5;
            }
            PrintManager.Instance.Print("+$" + (soldItemAmount < 3 ? shopItem.ItemValue : shopItem.ItemValue / 5).ToString("N0"), 1, new Vector3(transform.position.x, transform.position.y, -7), Color.green, 2, 20, true);
            StartCoroutine(shopItem.Delete(transform.position));
        }

        if (collision.gameObject.TryGetComponent(out Tool tool))
        {
            // While Buyed is set, no further tool can be bought: the tool is put back at local (0,
            // 0, -5) and the error message is shown.
            if (ShopManager.Instance.Buyed)
            {
                collision.gameObject.transform.localPosition = new Vector3(0, 0, -5);
                PrintManager.Instance.PrintConfig(134, 1, new Vector3(Camera.main.transform.position.x, 0, -7), Color.red, 2, 20, ErrorSound);
                return;
            }

            if (ShopManager.Instance.Money >= tool.ToolValue)
            {
                ShopManager.Instance.Buyed = true;
                ShopManager.Instance.Money -= tool.ToolValue;

                PrintManager.Instance.Print("-$" + tool.ToolValue.ToString("N0"), 1, new Vector3(transform.position.x, transform.position.y, -7), Color.red, 2, 20, true);
                // These five lists each grow by one entry per purchase, so an index in one refers
                // to the same tool in the others.
                ShopManager.Instance.PurchasedTools.Add(tool.ToolId);
                ShopManager.Instance.PurchasedToolDays.Add(ShopManager.Instance.Day);

                // The starting X depends on the saved ShopMode: 1 gives -2000, 2 gives -3000, and
                // anything else gives -1000.
                if (PlayerPrefs.GetInt("ShopMode", 0) == 1)
                {
                    ShopManager.Instance.ToolPositionsX.Add(-2000);
                }
                else if (PlayerPrefs.GetInt("ShopMode", 0) == 2)
                {
                    ShopManager.Instance.ToolPositionsX.Add(-3000);
                }
                else
                {
                    ShopManager.Instance.ToolPositionsX.Add(-1000);
                }

                ShopManager.Instance.ToolPositionsY.Add(0);
                ShopManager.Instance.ToolRotationsZ.Add(0);
                DeskControl(tool);
                StartCoroutine(tool.Delete(transform.position));

                if (PlayerPrefs.GetInt("ShopMode", 0) == 2)
                {
                    AchievementControl(16);
                }
                else if (PlayerPrefs.GetInt("ShopMode", 0) == 0)
                {
                    AchievementControl(15);
                }
            }
            else
            {
                collision.gameObject.transform.localPosition = new Vector3(0, 0, -5);
                PrintManager.Instance.PrintConfig(15, 1, new Vector3(Camera.main.transform.position.x, 0, -7), Color.red, 2, 20, ErrorSound);
            }
        }
    }

    private void AchievementControl(int id)
    {
        // Any exception from the achievement call is swallowed, so the purchase itself is
        // unaffected.
        try
        {
            if (id == 16)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_16");
            }
            else if (id == 15)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_15");
            }
        }
        catch
        {
        }
    }
}
