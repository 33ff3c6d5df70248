// The host's part: the counter game's minigame prefabs, in MinigameManagerLBFold's order: 0 bomb,
// 1 cleaning, 2 phone, 3 wallet, 4 signature, 5 suitcase stickers. Built in code as the prefab
// assets would hold them.
using TMPro;
using UnityEngine;
using static Example.Host;
using static Example.CounterGame;

namespace Example
{
    /// <summary>
    /// The index of a prefab in Prefabs() is its minigame number, so the order given there must not
    /// change.
    /// </summary>
    public static class CounterMinigames
    {
        /// <summary>
        /// Bomb paints cable i with CableColors[i] and hands BombMinigame this same array.
        /// </summary>
        public static readonly Color[] CableColors = { Color.red, Color.green, Color.blue };

        /// <summary>
        /// Array order matches the numbering 0 to 5: bomb, cleaning, phone, wallet, signature,
        /// suitcase.
        /// </summary>
        public static GameObject[] Prefabs() => new[] { Bomb(), Cleaning(), Phone(), Wallet(), Signature(), Suitcase() };

        /// <summary>
        /// Every part gets a sprite and a sound. Only parts made with collider left true also get a
        /// solid box collider.
        /// </summary>
        static GameObject Part(string name, GameObject parent, bool collider = true)
        {
            GameObject go = Make(name, parent);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<AudioSource>();
            if (collider) Collider<BoxCollider2D>(go);
            return go;
        }

        /// <summary>A code lock of four binary buttons on a case; behind it three cables cut in CableColors' order.</summary>
        static GameObject Bomb()
        {
            GameObject root = Prefab("BombMinigame");
            root.AddComponent<AudioSource>();
            GameObject box = Make("Case", root);
            box.AddComponent<Animator>();
            // The bomb and its cable group start inactive behind the case.
            GameObject bomb = Make("Bomb", root, false);
            bomb.AddComponent<Animator>();
            GameObject combine = Make("Combine", bomb, false);
            // The loop runs downward, so Cable2 is made first and the cables appear under Combine
            // as Cable2, Cable1, Cable0.
            for (int i = 2; i >= 0; i--)
            {
                GameObject cable = Part("Cable" + i, combine);
                cable.GetComponent<SpriteRenderer>().color = CableColors[i];
                // Each cable has a single Cut sprite.
                Add<BombMinigameCable>(cable, ("Sprites", new[] { Sprite.Blank("Cut") }));
            }
            GameObject keypad = Make("Keypad", root);
            var buttons = new BombMinigameButton[4];
            for (int i = 0; i < buttons.Length; i++)
            {
                GameObject button = Part("Button" + i, keypad);
                // Each of the four buttons shows the digit 0 to begin with.
                Make("Digit", button).AddComponent<TextMeshPro>().text = "0";
                buttons[i] = button.AddComponent<BombMinigameButton>();
            }
            // The bomb has exactly one cable group.
            Add<BombMinigame>(root, ("Case", box), ("Bomb", bomb), ("Combines", new[] { combine }), ("Colors", CableColors), ("Buttons", buttons));
            return root;
        }

        /// <summary>Three dirt pieces on the item and the sponge that wipes them.</summary>
        static GameObject Cleaning()
        {
            GameObject root = Prefab("CleaningMinigame");
            GameObject controller = Make("Controller", root);
            // The controller's only clip is Cleaning Finish, one second long.
            controller.AddComponent<Animator>().runtimeAnimatorController = Clips(("Cleaning Finish", 1f));
            GameObject sponge = Part("Sponge", root);
            // The sponge starts 6 units left of the item.
            sponge.transform.localPosition = new Vector3(-6, 0, 0);
            Add<CleaningMinigameSponge>(sponge, ("anim", sponge.AddComponent<Animator>()));
            GameObject item = Part("Item", root, false);
            // All three dirt pieces share this one bubble template.
            GameObject bubble = Prefab("CleaningBubble");
            var dirts = new GameObject[3];
            for (int i = 0; i < dirts.Length; i++)
            {
                dirts[i] = Make("Dirt" + i, item);
                // The dirt pieces sit at x = -1, 0 and 1 on the item and use trigger colliders.
                dirts[i].transform.localPosition = new Vector3(-1 + i, 0, 0);
                Collider<BoxCollider2D>(dirts[i], true);
                Add<CleaningMinigameDirt>(dirts[i], ("Bubble", bubble));
            }
            // The Shine object is made inactive right in the call.
            Add<CleaningMinigame>(root, ("controller", controller), ("Sponge", sponge), ("Shine", Make("Shine", root, false)), ("item", item), ("dirts", dirts));
            return root;
        }

        /// <summary>A bird between pipes, flying to the finish line.</summary>
        static GameObject Phone()
        {
            GameObject root = Prefab("PhoneMinigame");
            GameObject phone = Make("Phone", root);
            phone.AddComponent<Animator>();
            // PhoneMinigame is added first because the bird, pipe and finish each need it as their
            // Manager.
            var game = Add<PhoneMinigame>(root, ("Phone", phone), ("Mark", Make("Mark", root)));
            GameObject bird = Part("Bird", root);
            // The bird's rigidbody is kinematic.
            bird.AddComponent<Rigidbody2D>().isKinematic = true;
            Add<PhoneMinigameBird>(bird, ("Manager", game));
            // The bird exists only after the manager does, so the manager's Bird field is set
            // afterwards.
            Set(game, "Bird", bird);
            GameObject pipe = Part("Pipe", root);
            // The pipe stands 6 units ahead of the bird and the finish 20 units ahead.
            pipe.transform.localPosition = new Vector3(6, 0, 0);
            pipe.AddComponent<PhoneMinigameBarrier>();
            Add<PhoneMinigamePipe>(pipe, ("Manager", game));
            GameObject finish = Part("Finish", root);
            finish.transform.localPosition = new Vector3(20, 0, 0);
            Add<PhoneMinigameFinish>(finish, ("Manager", game));
            return root;
        }

        static GameObject Wallet()
        {
            GameObject root = Prefab("WalletMinigame");
            // The wallet is a single part with a collider, an animator and the interaction
            // component.
            GameObject wallet = Part("Wallet", root);
            wallet.AddComponent<Animator>();
            wallet.AddComponent<WalletMinigameInteract>();
            Add<WalletMinigame>(root, ("Wallet", wallet));
            return root;
        }

        /// <summary>A page with two signatures of three marks each; a click drops a pencil.</summary>
        static GameObject Signature()
        {
            GameObject root = Prefab("SignatureMinigame");
            GameObject page = Make("Page", root);
            page.AddComponent<Animator>();
            // Pencil is a template; PencilsParent is the object pencils are placed under.
            GameObject pencil = Prefab("Pencil");
            pencil.AddComponent<SpriteRenderer>();
            pencil.AddComponent<SignatureMinigamePencil>();
            var signatures = new GameObject[2];
            for (int i = 0; i < signatures.Length; i++)
            {
                // Both signatures start inactive, each holding three marks at x = -2, 0 and 2.
                signatures[i] = Make("Signature" + i, page, false);
                signatures[i].AddComponent<SpriteRenderer>();
                for (int j = 0; j < 3; j++)
                {
                    GameObject mark = Part("Mark" + j, signatures[i]);
                    mark.transform.localPosition = new Vector3(-2 + 2 * j, 0, 0);
                    mark.AddComponent<SignatureMinigameMark>();
                }
            }
            Add<SignatureMinigame>(root, ("Page", page), ("Pencil", pencil), ("PencilsParent", Make("Pencils", root)), ("Signatures", signatures));
            return root;
        }

        /// <summary>A suitcase with two sticker places; the stickers lie beside it.</summary>
        static GameObject Suitcase()
        {
            GameObject root = Prefab("SuitcaseMinigame");
            GameObject objects = Make("Objects", root);
            objects.AddComponent<Animator>();
            GameObject suitcase = Make("Suitcase0", objects, false);
            suitcase.AddComponent<SpriteRenderer>();
            GameObject stickers = Make("Stickers0", objects);
            for (int i = 0; i < 2; i++)
            {
                GameObject sticker = Part("Sticker" + i, stickers);
                // The two stickers lie 6 units left, at y = -2 and y = 2.
                sticker.transform.localPosition = new Vector3(-6, -2 + 4 * i, 0);
                sticker.AddComponent<SuitcaseMinigameSticker>().Clip = AudioClip.Blank("Stick", 0.2f);
                GameObject place = Make("Place" + i, suitcase);
                // Sticker place i sits at x = 2i on the suitcase, which starts inactive.
                place.transform.localPosition = new Vector3(2 * i, 0, 0);
                place.AddComponent<SuitcaseMinigameArea>();
            }
            // There is one suitcase and one sticker group, each passed in a single-entry array.
            Add<SuitcaseMinigame>(root, ("Objects", objects), ("Suitcases", new[] { suitcase }), ("StickerParents", new[] { stickers }));
            return root;
        }
    }
}
