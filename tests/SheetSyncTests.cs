/*
 * Exercises the context-menu commands that fill data tables from spreadsheet grids served as CSV.
 * RunMenu writes each grid's CSV under a sheet folder and starts a local SheetServer over that
 * folder. It points ReadGoogleSheets.Host at the server for one reflected method call and restores
 * the previous host afterward, so no test leaves the global changed. The tests then assert on the
 * lists that Sync filled and on the URL that Open opened.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class SheetSyncTests : GameTest
    {
        // Runs a table's context menu with ReadGoogleSheets pointed at the stand-in sheet server, which
        // serves each (grid id, csv) of sheet "sheet1"; returns the server's address.
        string RunMenu(ScriptableObject table, string method, params (string Gid, string Csv)[] grids)
        {
            string folder = Path.Combine(DataPath, "sheets");
            Directory.CreateDirectory(Path.Combine(folder, "sheet1"));
            // Each grid is stored as sheet1/<gid>.csv under the folder passed to server.Start.
            foreach ((string gid, string csv) in grids) File.WriteAllText(Path.Combine(folder, "sheet1", gid + ".csv"), csv);
            string host = ReadGoogleSheets.Host;
            using (SheetServer server = new SheetServer())
            {
                ReadGoogleSheets.Host = server.Start(folder);
                try
                {
                    Host.Call(table, method);
                    // Read before the finally block restores it, so callers get the server's
                    // address to build expected URLs.
                    return ReadGoogleSheets.Host;
                }
                finally
                {
                    // Restored even when the menu method throws.
                    ReadGoogleSheets.Host = host;
                }
            }
        }

        [Fact]
        public void SyncFillsTheShopRowsAndOpenSheetOpensTheSheet()
        {
            ShopTexts shop = ScriptableObject.CreateInstance<ShopTexts>();
            shop.SheetId = "sheet1";
            shop.ItemsGridId = "7";
            // Quoted fields keep commas and doubled quotes: "10, 20,30" parses to the costs 10,
            // 20, 30, and ""holds"" becomes "holds" in quotes. The empty last field gives "".
            RunMenu(shop, "Sync", ("7", "ShopId,Cost,Amount,Category,NameEn,DescEn\r\n"
                + "0,\"10, 20,30\",\"1,2,3\",Tape,Tape,\"Sticks, and \"\"holds\"\"\"\r\n"
                + "1,5,1,Box,Small box,\r\n"));

            Assert.Equal(2, shop.items.Count);
            Assert.Equal(new[] { 10, 20, 30 }, shop.items[0].Cost);
            Assert.Equal(new[] { 1, 2, 3 }, shop.items[0].Amount);
            Assert.Equal("Sticks, and \"holds\"", shop.items[0].DescEn);
            Assert.Equal((1, "Box", "Small box", ""), (shop.items[1].ShopId, shop.items[1].Category, shop.items[1].NameEn, shop.items[1].DescEn));
            // An unquoted single value still gives a one-element array.
            Assert.Equal(new[] { 5 }, shop.items[1].Cost);

            string server = RunMenu(shop, "Open");
            // Open builds the URL from the host, the sheet id and the grid id.
            Assert.Equal(server + "/spreadsheets/d/sheet1/edit#gid=7", Application.OpenedUrls[^1]);
        }

        [Theory]
        [InlineData("")]
        [InlineData("TutorialId,TutorialEn\r\n")]
        public void AnEmptySheetGivesAnEmptyList(string csv)
        {
            TutorialTextLibrary texts = ScriptableObject.CreateInstance<TutorialTextLibrary>();
            texts.SheetId = "sheet1";
            texts.GridId = "3";
            // The list is pre-filled so the test shows that Sync replaces it; both an empty file
            // and a header-only file leave it empty.
            texts.Translations = new List<TutorialTexts> { new TutorialTexts() };
            RunMenu(texts, "Sync", ("3", csv));
            Assert.Empty(texts.Translations);
        }

        [Fact]
        public void AColumnTheRowClassLacksIsLeftOut()
        {
            ItemLibrary library = ScriptableObject.CreateInstance<ItemLibrary>();
            library.SheetId = "sheet1";
            library.ItemsGridId = "0";
            library.ToolsGridId = "1";
            // Notes matches no field in either row class and is skipped; LF line endings are
            // accepted, and TRUE/FALSE parse as booleans.
            RunMenu(library, "Sync",
                ("0", "ItemId,Value,Notes,Brand,IsFragile,IsHeavy\n4,250,ask the designer,Acme,TRUE,FALSE\n"),
                ("1", "ItemId,Category,Notes\n1000,Knife,sharp\n"));

            ItemTypes item = Assert.Single(library.items);
            Assert.Equal((4, 250, "Acme", true, false), (item.ItemId, item.Value, item.Brand, item.IsFragile, item.IsHeavy));
            ToolTypes tool = Assert.Single(library.tools);
            Assert.Equal((1000, "Knife"), (tool.ItemId, tool.Category));
        }
    }
}
