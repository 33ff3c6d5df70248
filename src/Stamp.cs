/*
 * Drives one sticker taken from a StickersAndFillings box. setStamp types it by stampId: 0 is the
 * order stamp that carries a typed address, 1 to 6 mark a box with a handling flag, and 7 adds the
 * filling colour set by setFillingColor. On touching a box, OnTriggerEnter2D applies flag stickers
 * at once, adds filling to an open box, or, for the order stamp, freezes the box and opens the
 * address entry. Digits then arrive from the keyboard or numberPressed, and assigning runs
 * setAddress, which attaches the stamp and links the box to the matching order.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.InputSystem;



public class Stamp : MonoBehaviour
{
    public BoxController appliedBox;
    




    public Sprite[] stampSprites;

    public int stampId;

    public int orderIndex;
    public int addressId;
    public TextMeshPro addressText;
    public GameObject addressMiniGame;



    /// <summary>
    /// Set by setFromBarcodeReader; an order stamp with this set skips every branch of
    /// OnTriggerEnter2D, since its address is already known.
    /// </summary>
    public bool isFromBarcodeReader = false;

    //for boxControls
    [Header("ForBoxControls")]
    public bool isBreakableStamp;
    public bool isFlammableStamp;
    public bool isRadioactiveStamp;
    public bool isChemicalStamp;
    public bool isHeavyStamp;
    public bool isWetStamp;
    public bool isOrderStamp;
    
    /// <summary>
    /// Number currently typed in the address entry, or -1 once every digit is deleted.
    /// </summary>
    public int entry = 0;
    public OrderList orderList;
    

    //base object controller 
    public StickersAndFillings baseStickerBox;
    public bool canSetAddress = false;
    public bool addressMiniGameOpen = false;

    //for fillingControlsController
    [Header("Filling Controls")]
    public int fillingColorId = 0;
    public Sprite[] fillingColors;
   

    /// <summary>
    /// Stays 1 until the stamp is stuck onto a box, then becomes 0, so a sticker is applied once;
    /// the filling branch does not check it.
    /// </summary>
    public int applyControl = 1;

    /// <summary>
    /// Typed address digits, at most three, so entry stays between 0 and 999.
    /// </summary>
    List<int> numbersEntered = new List<int>();

    /// <summary>
    /// Each enable builds a new PlayerControls and routes the digit, assign and delete keys to
    /// numberPressed through the handlers below.
    /// </summary>
    private void OnEnable()
    {
        inputActions = new PlayerControls();
        inputActions.Player.Enable();

        // Rakam tuşlarını dinleyerek fonksiyonu çağır
        inputActions.Player.Num0.performed += ctx => addressKeysKeyboard(0);
        inputActions.Player.Num1.performed += ctx => addressKeysKeyboard(1);
        inputActions.Player.Num2.performed += ctx => addressKeysKeyboard(2);
        inputActions.Player.Num3.performed += ctx => addressKeysKeyboard(3);
        inputActions.Player.Num4.performed += ctx => addressKeysKeyboard(4);
        inputActions.Player.Num5.performed += ctx => addressKeysKeyboard(5);
        inputActions.Player.Num6.performed += ctx => addressKeysKeyboard(6);
        inputActions.Player.Num7.performed += ctx => addressKeysKeyboard(7);
        inputActions.Player.Num8.performed += ctx => addressKeysKeyboard(8);
        inputActions.Player.Num9.performed += ctx => addressKeysKeyboard(9);

        inputActions.Player.AssignAddres.performed += ctx => addressAssignKeyPressed();
        inputActions.Player.DeleteAddressNumber.performed += ctx => deleteAddressKeyPressed();
    }

    private void OnDisable()
    {
        inputActions.Player.Disable();
    }

   

    public void setFromBarcodeReader(StickersAndFillings StickerBox, int adressCode)
    {
        isFromBarcodeReader = true;
        // setStamp must run first, since it stores the StickerBox that stickerSpent is then called
        // on.
        setStamp(StickerBox, 0);
        baseStickerBox.stickerSpent();
        addressText.text = adressCode.ToString();
        entry = adressCode;
        addressId = entry;

    }

    //tempstickerbox da oluşturulan stickerı aldığımız için 
    public IEnumerator controlStamp()
    {
        // Gives OnTriggerEnter2D 0.05 seconds to set appliedBox. A stamp that reached no box is
        // destroyed, and if its source box gives order stamps, canGiveStampAgain lets it hand out
        // another.
        yield return new WaitForSeconds(0.05f);

        if (appliedBox == null)
        {
            if(baseStickerBox.stampId == 0)
            {
                baseStickerBox.canGiveStampAgain();
            }
         
            Destroy(gameObject);
        }
    }


    public void setStamp(StickersAndFillings StickerBox,int stampControl)
    {
        this.baseStickerBox = StickerBox;
        this.stampId = stampControl;

        if (stampId == 0)
        {
            isOrderStamp = true;
            addressText.gameObject.SetActive(true);
            canSetAddress = true;
        }
        else if (stampId == 1)
        {
            isBreakableStamp = true;
        }
        else if (stampId == 2)
        {
            isFlammableStamp = true;
        }
        else if (stampId == 3)
        {
            isRadioactiveStamp = true;
        }
        else if (stampId == 4)
        {
            isChemicalStamp = true;
        }
        else if (stampId == 5)
        {
            isHeavyStamp = true;
        }
        else if (stampId == 6)
        {
            isWetStamp = true;
        }

        // stampSprites is indexed by stampId, so it needs an entry for each type used, counting
        // from 0.
        gameObject.GetComponent<SpriteRenderer>().sprite = stampSprites[stampId];

    }
    public void setAddress()
    {
        
     
      
        OrderList orders = RunManager.instance.orders;
        

        // List.IndexOf returns -1 when no order has this address, so a mistyped address leaves the
        // box with orderIndex -1.
        orderIndex = orders.orderAdress.IndexOf(addressId);
        // A box already linked to an order has its removeOrderStamp run before the new index is
        // stored.
        if (isOrderStamp == true && appliedBox.orderIndex >= 0)
        {
            appliedBox.removeOrderStamp();
           
           
        }
        appliedBox.stickersApplied.Add(this.gameObject);
        appliedBox.TapesControl();
       
        appliedBox.orderIndex = orderIndex;

        // A box keeps one current order stamp: a second one removes and destroys the previous
        // stamp object and takes its place.
        if (appliedBox.hasOrderStamp == false)
        {
            appliedBox.hasOrderStamp = true;
            appliedBox.currentOrderStamp = this;
          
        }
        else
        {
            appliedBox.stickersApplied.Remove(appliedBox.currentOrderStamp.gameObject);        
            Destroy(appliedBox.currentOrderStamp.gameObject);
            appliedBox.currentOrderStamp = this;
        }
       
        appliedBox.controlAllStickersAchievement();

     

        // SetParent keeps the world position, so the local position is now relative to
        // stickersArea and can be clamped to the box's sticker limits.
        transform.SetParent(appliedBox.stickersArea);
        Vector3 adjustedPos = AdjustNewLocalPos(appliedBox.stickerPosLimitX, appliedBox.stickerPosLimitY);
        transform.localPosition = adjustedPos;
        GetComponent<Collider2D>().enabled = false;

       // Undoes the freeze from openAdressEnter and lets the source box give another stamp.
       appliedBox.GetComponent<ObjectMovement>().canMove = true;
        baseStickerBox.canGiveStampAgain();
        canSetAddress = false;

        if (RunManager.instance.tutorialsNeeded)
        {
            RunManager.instance.tutorialsController.triggerTutorial(6);

    }
    }

    public void openAdressEnter()
    {
        addressMiniGameOpen = true;
        appliedBox.GetComponent<ObjectMovement>().canMove = false;
        addressMiniGame.SetActive(true);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
       
        GameObject boxGameObj = collision.gameObject;
        // Order stamps typed by hand need a sealed, fully closed box that can take an action. They
        // spend the sticker and open the address entry, attaching only later in setAddress.
        if (stampId == 0 && isFromBarcodeReader == false) {
            if (boxGameObj.GetComponent<BoxLidController>() != null && boxGameObj.GetComponent<BoxLidController>().baseBox.fullyClosed() && applyControl == 1 && boxGameObj.GetComponent<BoxLidController>().baseBox.canDoAction && boxGameObj.GetComponent<BoxLidController>().baseBox.isSealed)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[0]);
                applyControl = 0;
                
                appliedBox = boxGameObj.GetComponent<BoxLidController>().baseBox;
               
                openAdressEnter();

                baseStickerBox.stickerSpent();
               
            }
        }
        else if(stampId == 1 || stampId == 2 || stampId == 3 || stampId == 4 || stampId == 5 || stampId == 6){
            
            // Flag stickers attach at once under the same box conditions and set the matching
            // has...Stamp flag; for example, stampId 3 sets hasRadioactiveStamp.
            if (boxGameObj.GetComponent<BoxLidController>() != null && boxGameObj.GetComponent<BoxLidController>().baseBox.fullyClosed() && applyControl == 1 && boxGameObj.GetComponent<BoxLidController>().baseBox.canDoAction && boxGameObj.GetComponent<BoxLidController>().baseBox.isSealed)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[0]);
                applyControl = 0;
               
                appliedBox = boxGameObj.GetComponent<BoxLidController>().baseBox;
                appliedBox.stickersApplied.Add(this.gameObject);
                appliedBox.TapesControl();
                transform.SetParent(boxGameObj.GetComponent<BoxLidController>().baseBox.stickersArea);
                Vector3 adjustedPos = AdjustNewLocalPos(boxGameObj.GetComponent<BoxLidController>().baseBox.stickerPosLimitX, boxGameObj.GetComponent<BoxLidController>().baseBox.stickerPosLimitY);
                transform.localPosition = adjustedPos;
                GetComponent<Collider2D>().enabled = false;
               
                baseStickerBox.stickerSpent();

                if (stampId == 1)
                {
                    boxGameObj.GetComponent<BoxLidController>().baseBox.hasBreakableStamp = true;
                }
                else if(stampId == 2)
                {
                    boxGameObj.GetComponent<BoxLidController>().baseBox.hasFlammableStamp = true;
                }
                else if (stampId == 3)
                {
                    boxGameObj.GetComponent<BoxLidController>().baseBox.hasRadioactiveStamp = true;
                }
                else if (stampId == 4)
                {
                    boxGameObj.GetComponent<BoxLidController>().baseBox.hasChemicalStamp = true;
                }
                else if (stampId == 5)
                {
                    boxGameObj.GetComponent<BoxLidController>().baseBox.hasHeavyStamp = true;
                }else if (stampId == 6)
                {
                    boxGameObj.GetComponent<BoxLidController>().baseBox.hasWetStamp = true;

                }
                appliedBox.controlAllStickersAchievement();
            }

        }else if(stampId == 7)
        {
            if(boxGameObj.GetComponent<BoxController>() != null)
            {
                // Filling only goes into an open box that is not an item box and does not already
                // have this colour.
                if(boxGameObj.GetComponent<BoxController>().isClosed == false && boxGameObj.GetComponent<BoxController>().isItemBox == false && boxGameObj.GetComponent<BoxController>().fillingColorId != this.fillingColorId)
                {
                    baseStickerBox.stickerSpent();
                    SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[2]);
              
                    boxGameObj.GetComponent<BoxController>().fillingAdded(fillingColorId);
                }
            }
        }
    }




    /// <summary>
    /// Clamps the current local position into [-limitX, limitX] by [-limitY, limitY], keeping z.
    /// For example, with limitX 0.5 an x of 0.8 becomes 0.5 and -0.9 becomes -0.5.
    /// </summary>
    public Vector3 AdjustNewLocalPos(float limitX, float limitY)
    {
                Vector3 adjustedPos = transform.localPosition;
                // X konumunu kontrol et ve sınırla
                if (adjustedPos.x > limitX)
                {
                    adjustedPos.x = limitX;
                }
                else if (adjustedPos.x < -limitX)
                {
                    adjustedPos.x = -limitX;
                }

                // Y konumunu kontrol et ve sınırla
                if (adjustedPos.y > limitY)
                {
                    adjustedPos.y = limitY;
                }
                else if (adjustedPos.y < -limitY)
                {
                    adjustedPos.y = -limitY;
                }

                return adjustedPos;
          
  
    }

    /// <summary>
    /// Ids 0 to 9 type a digit. Id 10 deletes the last digit or, with none left, cancels the stamp,
    /// and id 11 assigns the typed address.
    /// </summary>
    public void numberPressed(int id)
    {
        if(id < 10)
        {
            if (numbersEntered.Count < 3)
            {
                numbersEntered.Add(id);
                updateScreenText();
            }  
            
        }
        else
        {
            if(id == 10)
            {
                if(numbersEntered.Count > 0)
                {
                    numbersEntered.RemoveAt(numbersEntered.Count - 1);
                    updateScreenText();
                }
                else
                {
                    // Cancelling unfreezes the box and destroys the stamp. One is refunded to
                    // remainingAmount only when bonusControls[4] is false for stamps other than 7,
                    // and only when bonusControls[5] is false for stampId 7.
                    appliedBox.GetComponent<ObjectMovement>().canMove = true;
                    baseStickerBox.canGiveStampAgain();
                    if (CoffeeBonuses.instance.bonusControls[4] == false || stampId == 7)
                    {
                        if (CoffeeBonuses.instance.bonusControls[5] == false || stampId != 7)
                        {
                            baseStickerBox.remainingAmount += 1;
                            baseStickerBox.updateUI();
                        }

                            Destroy(gameObject);
                       
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                
                }
               
            }
            else if(id == 11)
            {
                // addressId takes entry, which is 0 before any digit is typed and -1 after all
                // digits are deleted.
                addressId = entry;
                addressMiniGame.SetActive(false);
                addressMiniGameOpen = false;
                setAddress();
                
            }
        }
    }

    void updateScreenText()
    {
        addressText.text = "";
        if (numbersEntered.Count > 0)
        {
            for(int i = 0;i < numbersEntered.Count; i++)
            {
                addressText.text += numbersEntered[i].ToString();
            }
            // Digits are joined as text and parsed, so leading zeros drop: 0, 4, 2 shows 042 and
            // gives entry 42.
            entry = int.Parse(addressText.text);
        }
        else
        {
            entry = -1;
        }
        
    }

    /// <summary>
    /// Sets the colour a filling stamp adds; fillingColors is indexed by the colour id.
    /// </summary>
    public void setFillingColor(int colorId)
    {
        fillingColorId = colorId;
        gameObject.GetComponent<SpriteRenderer>().sprite = fillingColors[fillingColorId];
    }

    private PlayerControls inputActions;

    private void addressKeysKeyboard(int selectedItem)
    {
        // openAdressEnter turns addressMiniGameOpen on once the stamp is on a box, and assigning
        // turns it off.
        if (addressMiniGameOpen) {
            numberPressed(selectedItem);
        }
}

/// <summary>
/// The delete and assign keys map to ids 10 and 11 of numberPressed and, like the digit keys, act
/// only while the address entry is open.
/// </summary>
private void deleteAddressKeyPressed()
    {
        if (addressMiniGameOpen)
        {
            numberPressed(10);
        }
    }

    private void addressAssignKeyPressed()
    {
        if (addressMiniGameOpen)
        {
            numberPressed(11);
        }
    }



}
