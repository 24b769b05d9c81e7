using System.Linq;
using example;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class LevelTests : Play
    {
        private static Sprite food => ResourceList.BaseResources[0];

        private static int[] BaseCounts()
        {
            // A label that is missing makes First throw, and a non-number makes int.Parse throw.
            return ResourceList.BaseResources.Select(s => int.Parse(Get<Text>(s.name + "_text").text)).ToArray();
        }

        [Fact]
        public void LevelStartShowsResourcesTimerNumberAndReachableObjects()
        {
            Load("Level105");
            // Level105 starts with 50, 30, 20 and 10 of the four base resources, in that order.
            Assert.Equal(new[] { 50, 30, 20, 10 }, BaseCounts());
            Assert.NotNull(GameObject.Find("bg_top_timer"));
            Assert.Null(GameObject.Find("bg_top_no_timer"));
            Assert.Equal("Level 5(A)", Get<Text>("level_number_text").text);
            CUniversalObject house = CLevelController.Instance.getObjectByPlacePos(2);
            Assert.Equal(2f, house.transform.position.x);
            // the mine stands behind the house, whose point the unit does not pass
            Assert.Equal(new[] { true, false, true }, CLevelController.Instance.objects_list.Select(o => Shown(o, "reachable_mark")));

            Load("Level1005");
            // A scene named Level1005 shows the same number 5, with B in place of A.
            Assert.Equal("Level 5(B)", Get<Text>("level_number_text").text);
        }

        [Fact]
        public void WaypointsReachDangerPointsWithoutPassingThem()
        {
            Load("Level105");
            CWaypoins waypoints = CWaypoins.Instance;
            waypoints.MarkAllReachablePointFrom(0);
            // From point 0, every reached point gets its step count; point 3, behind the danger at
            // 2, stays at -1.
            Assert.Equal(new[] { 0, 1, 2, -1, 2 }, Enumerable.Range(0, 5).Select(i => waypoints.getPoint(i).search_type));
            // a danger start is left
            waypoints.MarkAllReachablePointFrom(2);
            // From point 2 the counts run 2, 1, 0, 1, 2, so point 4 is two steps away through
            // point 1.
            Assert.Equal(new[] { 2, 1, 0, 1, 2 }, Enumerable.Range(0, 5).Select(i => waypoints.getPoint(i).search_type));
            Assert.True(waypoints.IsLeaf(3));
            Assert.False(waypoints.IsLeaf(1));
            // An index of -1 gives false rather than throwing.
            Assert.False(waypoints.IsLeaf(-1));
        }

        [Fact]
        public void ResourceListCoversEveryCountAndMissingOnesAreZero()
        {
            Load("Level105");
            Sprite wood = ResourceList.BaseResources[1];
            // Built from an array, the list holds 5 of the first base resource only, and wood
            // reads 0.
            ResourceList have = new ResourceList(new[] { 5 });
            ResourceList need = new ResourceList { { food, 5 }, { wood, 0 } };
            Assert.Equal(0, have[wood]);
            Assert.True(have >= need);
            need.AddResource(wood, 1);
            Assert.False(have >= need);
            // Comparisons go count by count: have >= need fails once wood needs 1, while <= holds
            // since 5 <= 5 and 0 <= 1.
            Assert.True(have <= need);
        }

        [Fact]
        public void ResourcesAreAddedShownPresentedAndPaid()
        {
            Load("Level105");
            CLevelController level = CLevelController.Instance;
            level.AddResource(new ResourceList { { food, 10 }, { Scenes.Item, 2 }, { ResourceList.BaseResources[1], 0 } });
            Assert.Equal(60, BaseCounts()[0]);
            CIncomeText[] incomes = Object.FindObjectsOfType<CIncomeText>();
            // A zero amount makes no income text, so only +10 and +2 appear, and the first rises
            // from y -1.
            Assert.Equal(new[] { "+10", "+2" }, incomes.Select(i => i.GetComponentInChildren<Text>().text));
            Assert.Equal(-1f, incomes[0].transform.position.y);
            Image slot = Get<Image>("slot0");
            // A non-base item goes into the first inventory slot, with its count as text.
            Assert.Equal(Scenes.Item, slot.sprite);
            Assert.Equal("2", Get<Text>("slot0_count").text);
            Run(1.5f);
            Assert.Empty(Object.FindObjectsOfType<CIncomeText>());

            // hidden resources come only through AddHidenResources
            level.AddResource(new ResourceList { { Scenes.Hidden, 1 } });
            Assert.Equal(0, level.getInventoryObjectCount(Scenes.Hidden));
            level.AddHidenResources(new ResourceList { { Scenes.Hidden, 1 }, { food, 5 } });
            Assert.Equal(1, level.getInventoryObjectCount(Scenes.Hidden));
            // Inventory food stays at 60, while all_level_resource records the 5 given through
            // AddHidenResources.
            Assert.Equal(60, level.getInventoryObjectCount(food));
            Assert.Equal(5, level.all_level_resource[food]);

            bool[] given = new bool[4];
            for (int i = 0; i < 60; i++)
            {
                int[] before = ResourceList.BaseResources.Select(level.getInventoryObjectCount).ToArray();
                level.AddRandomRes(new Vector3(0, 0, 0));
                int[] gift = ResourceList.BaseResources.Select((s, n) => level.getInventoryObjectCount(s) - before[n]).ToArray();
                Assert.Single(gift, g => g != 0);
                int got = gift.Max();
                // Each draw gives exactly one base resource, between 20 and 45 in steps of 5, and
                // over 60 draws all four types are expected.
                Assert.True(got >= 20 && got <= 45 && got % 5 == 0);
                given[System.Array.IndexOf(gift, got)] = true;
            }
            Assert.All(given, Assert.True);
            Assert.Equal(ResourceList.BaseResources.Select(level.getInventoryObjectCount), BaseCounts());

            int foodLeft = level.getInventoryObjectCount(food);
            ResourceList price = new ResourceList { { food, 10 }, { Scenes.Item, 3 } };
            Assert.False(level.EnoughResource(Scenes.Item, 3));
            Assert.False(level.EnoughResources(price));
            Assert.False(level.EnoughAndConsiderPrice(price));
            // A failed EnoughAndConsiderPrice takes nothing, so the slot still shows 2.
            Assert.Equal("2", Get<Text>("slot0_count").text);
            price[Scenes.Item] = 2;
            Assert.True(level.EnoughResource(Scenes.Item, 2));
            Assert.True(level.EnoughAndConsiderPrice(price));
            // Once the price fits, both the food and the two items are paid, which empties slot0's
            // sprite.
            Assert.Equal(foodLeft - 10, BaseCounts()[0]);
            Assert.Null(slot.sprite);
        }

        [Fact]
        public void IncomeBonusesAddPercentThenFlat()
        {
            Load("Level105");
            CLevelController level = CLevelController.Instance;
            Sprite wood = ResourceList.BaseResources[1];
            level.addBonusIncomeResourcePercent(food, 50);
            level.addBonusIncomeResource(food, 2);
            ResourceList income = new ResourceList { { food, 10 }, { wood, 10 } };
            ResourceList withBonus = level.UseAllIncomeResourcesBonus(income);
            // The percent bonus applies before the flat one: 10 gives 15, then 17, where the other
            // order would give 18; wood has no bonus and the input list is left at 10.
            Assert.Equal(17, withBonus[food]);
            Assert.Equal(10, withBonus[wood]);
            Assert.Equal(10, income[food]);
            Assert.Equal(17, level.UseAllIncomeResourcesBonus(food, 10));
            Assert.Equal(10, level.UseAllIncomeResourcesBonus(wood, 10));
        }

        [Fact]
        public void LevelObjectsAreCountedFoundStagedAndAlarmed()
        {
            Load("Level105");
            CLevelController level = CLevelController.Instance;
            CUniversalObject house = level.getObjectByPlacePos(2), mine = level.getObjectByPlacePos(3);
            Assert.Equal("mine", mine.Name);
            Assert.Null(level.getObjectByPlacePos(0));
            // Before its stage change the house counts as 1, and afterwards its goal reads 1/1
            // without opening the result panel.
            Assert.Equal(1, level.getObjectCount("house", 0));
            house.config.current_stage = 1;
            level.changeStage(house);
            Assert.Equal(0, level.getObjectCount("house", 0));
            Assert.Equal("1/1", Get<Text>("house_goal").text);
            Assert.False(Part("level_result_panel").activeSelf);

            // the house's point is no longer a danger: a change at the leaf recomputes nothing
            CWaypoins.Instance.getPoint(2).setDanger(false);
            level.ChangeDanger(3);
            // A danger change at leaf point 3 leaves the mine unreachable, and only a change at
            // point 2 recomputes and marks it.
            Assert.False(Shown(mine, "reachable_mark"));
            level.ChangeDanger(2);
            Assert.True(Shown(mine, "reachable_mark"));

            level.showDanger(-1);
            level.showDanger(2);
            // A -1 point is accepted without error, and point 2 alarms only the house standing
            // there; the alarm is gone 3.5 s later.
            Assert.True(Shown(house, "alarm"));
            Assert.False(Shown(mine, "alarm"));
            Run(3.5f);
            Assert.False(Shown(house, "alarm"));
        }
    }
}
