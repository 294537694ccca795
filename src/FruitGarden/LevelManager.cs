using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PribeZa.UI;
using DG.Tweening;

namespace FruitGarden
{
    /// <summary>
    /// Runs the level being played: builds the board, takes swaps, carries out the special clears,
    /// counts score and goals, and ends the level with a win.
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        private static LevelManager instance;

        public GameState GameState = GameState.HOME_PAGE;
        public LevelData data;
        public GameData gameData;

        /// <summary>
        /// The gift box's power-up for the next StartGame; cleared once placed.
        /// </summary>
        public BaseItemData GiftData;

        /// <summary>
        /// Life mode the level was started in: 1 limited, 2 unlimited, 0 other.
        /// </summary>
        public int StartGamePowerType;

        private GameObject board;
        private Square[,] squares;
        private List<Square> squareList = new List<Square>();
        private bool tweenFlag;
        private bool won;

        /// <summary>
        /// Created on first use on its own object, and again after that object is destroyed.
        /// </summary>
        public static LevelManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("LevelManager").AddComponent<LevelManager>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Builds the board ("Board/Square_row_col", row 0 at the top) and its pieces, places the
        /// gift piece, shows the play page and the level's guide.
        /// </summary>
        public void StartGame(LevelData data)
        {
            ClearBoard();
            this.data = data;
            gameData = new GameData(data);
            tweenFlag = false;
            won = false;

            ItemRandomCreator creator = new ItemRandomCreator(data.genList, data.colorLimit);
            int rows = data.board.Count;
            int cols = 0;
            foreach (List<List<BaseItemData>> line in data.board)
            {
                cols = Mathf.Max(cols, line.Count);
            }

            board = new GameObject("Board");
            squares = new Square[rows, cols];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < data.board[r].Count; c++)
                {
                    List<BaseItemData> cell = data.board[r][c];
                    if (cell == null)
                    {
                        continue;
                    }

                    GameObject go = new GameObject("Square_" + r + "_" + c);
                    go.transform.SetParent(board.transform);
                    go.transform.localPosition = new Vector3((c - (cols - 1) * 0.5f) * Square.SIZE, ((rows - 1) * 0.5f - r) * Square.SIZE, 0);
                    Square square = go.AddComponent<Square>();
                    square.row = r;
                    square.col = c;
                    squares[r, c] = square;
                    squareList.Add(square);

                    foreach (BaseItemData piece in cell)
                    {
                        square.AddItem(ItemFactory.Instance.CreateItem(piece));
                    }
                    if (square.MiddleItem == null)
                    {
                        square.AddItem(ItemFactory.Instance.CreateItem(creator.GetRandomItemData()));
                    }
                }
            }

            PlaceGift();

            TTUIPage.ShowPage<GamePlayPage>();
            if (data.guide != null)
            {
                TTUIPage.ShowPage<GuidePage>();
                AppFacade.Instance.SendMessageCommand("DO_GUIDE", data.guide);
            }
            GameState = GameState.PLAYING;
        }

        /// <summary>
        /// The gift piece replaces a random uncovered plain piece and takes its colour.
        /// </summary>
        private void PlaceGift()
        {
            if (GiftData == null)
            {
                return;
            }

            List<Square> plain = squareList.FindAll(s => s.CoverItem == null && s.MiddleItem != null && s.MiddleItem.baseData.id == (int)ItemType.MATCH);
            if (plain.Count > 0)
            {
                Square square = plain[Random.Range(0, plain.Count)];
                square.AddItem(ItemFactory.Instance.CreateItem(new BaseItemData(GiftData.id, square.MiddleItem.color, GiftData.hp)));
            }
            GiftData = null;
        }

        private void ClearBoard()
        {
            if (board != null)
            {
                // Hidden at once so that the old squares cannot be found before the destroy.
                board.SetActive(false);
                Destroy(board);
            }
            board = null;
            squares = null;
            squareList.Clear();
        }

        public void EndGame()
        {
            ClearBoard();
            TTUIPage.ClosePage<GamePlayPage>();
            TTUIPage.ClosePage<GuidePage>();
            GameState = GameState.GAME_LEVEL_PAGE;
            AppFacade.Instance.SendMessageCommand("ShowHomePage", true);
        }

        public void Retry()
        {
            StartGame(data);
        }

        public Square GetSquare(int row, int col)
        {
            if (squares == null || row < 0 || col < 0 || row >= squares.GetLength(0) || col >= squares.GetLength(1))
            {
                return null;
            }
            return squares[row, col];
        }

        /// <summary>
        /// A drag from one square toward a neighbour. A rainbow on either side that accepts the
        /// other piece combines with it; any other swap moves both pieces and back.
        /// </summary>
        public void Swap(Square from, Square to)
        {
            if (GameState != GameState.PLAYING || IsBusy() || to == null || from.MiddleItem == null)
            {
                return;
            }

            MiddleItem a = from.MiddleItem;
            MiddleItem b = to.MiddleItem;
            if (a is ColorfulItem && ((ColorfulItem)a).CheckSwitchWithItem(b))
            {
                ((ColorfulItem)a).SwitchWithItem(b);
                return;
            }
            if (b is ColorfulItem && ((ColorfulItem)b).CheckSwitchWithItem(a))
            {
                ((ColorfulItem)b).SwitchWithItem(a);
                return;
            }

            string toward;
            string back;
            if (to.row < from.row)
            {
                toward = "MoveToUp";
                back = "MoveToDown";
            }
            else if (to.row > from.row)
            {
                toward = "MoveToDown";
                back = "MoveToUp";
            }
            else if (to.col < from.col)
            {
                toward = "MoveToLeft";
                back = "MoveToRight";
            }
            else
            {
                toward = "MoveToRight";
                back = "MoveToLeft";
            }

            MoveAndBack(a, toward);
            if (b != null)
            {
                MoveAndBack(b, back);
            }
        }

        private void MoveAndBack(Item item, string anim)
        {
            item.PlayAnimation(anim, delegate
            {
                item.PlayAnimation("MoveToSquare");
            });
        }

        private static bool IsBusy(Item item)
        {
            return item != null && (item.destroying || item.tweening);
        }

        private bool IsBusy()
        {
            if (tweenFlag)
            {
                return true;
            }
            foreach (Square square in squareList)
            {
                if (IsBusy(square.CoverItem) || IsBusy(square.MiddleItem) || IsBusy(square.BottomItem))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Once nothing is busy the state goes back to PLAYING, or the level is won when every goal
        /// is met.
        /// </summary>
        void Update()
        {
            if (board == null || won || IsBusy())
            {
                return;
            }

            if (gameData.targetCounts.TrueForAll(count => count <= 0))
            {
                Win();
            }
            else if (GameState == GameState.TWEENING || GameState == GameState.DESTROYING)
            {
                GameState = GameState.PLAYING;
            }
        }

        private void Win()
        {
            won = true;
            int level = data.level;
            InitScript.SetStarCount(level, Mathf.Max(InitScript.GetStarCount(level), GetCurrentStarCount()));
            if (level + 1 > InitScript.GetCurrentLevel() && level < InitScript.GetMaxLevel())
            {
                InitScript.SetCurrentLevel(level + 1);
            }
            GameState = GameState.WIN;
            TTUIPage.ShowPage<GameWinPage>();
        }

        /// <summary>
        /// Star scores reached, at least 1 once the level is won.
        /// </summary>
        public int GetCurrentStarCount()
        {
            int score = gameData.totalScore;
            int stars = 0;
            if (score >= data.star1)
            {
                stars++;
            }
            if (score >= data.star2)
            {
                stars++;
            }
            if (score >= data.star3)
            {
                stars++;
            }
            if (won && stars < 1)
            {
                stars = 1;
            }
            return stars;
        }

        public void SetTweenFlag(bool flag)
        {
            tweenFlag = flag;
        }

        /// <summary>
        /// Index of the goal this piece counts for, or -1.
        /// </summary>
        public int CheckTarget(BaseItemData itemData)
        {
            for (int i = 0; i < data.targetList.Count; i++)
            {
                BaseItemData target = data.targetList[i].itemData;
                if (target.id == itemData.id && target.color == itemData.color)
                {
                    return i;
                }
            }
            return -1;
        }

        public void SubTargetCount(BaseItemData itemData)
        {
            int index = CheckTarget(itemData);
            if (index >= 0 && gameData.targetCounts[index] > 0)
            {
                gameData.targetCounts[index]--;
                TTUIPage page = TTUIPage.GetPage<GamePlayPage>();
                if (page != null)
                {
                    page.Refresh();
                }
            }
        }

        /// <summary>
        /// Destroys a middle or bottom piece once, as CoverItem does for covers: the board is busy,
        /// the piece counts (unless it counts itself), shrinks and goes back to the pool.
        /// </summary>
        public void DestroyItem(Item item)
        {
            if (item.destroying)
            {
                return;
            }
            item.destroying = true;

            GameState = GameState.DESTROYING;

            AppFacade.Instance.SendMessageCommand("ItemDestroy", item);

            if (!(item is INotNeedCollectOnDestroy))
            {
                AddItemDestroyData(item.baseData);
            }

            item.transform.DOScale(Vector3.zero, Item.DESTROY_TIME).OnComplete(delegate
            {
                item.Release();
            });
        }

        /// <summary>
        /// A destroyed piece adds its score and counts for its goal.
        /// </summary>
        public void AddItemDestroyData(BaseItemData itemData)
        {
            gameData.totalScore += AppFacade.Instance.GetManager<DataManager>("DataManager").ItemConfigs[itemData.id.ToString()].score;
            SubTargetCount(itemData);
        }

        /// <summary>
        /// SAME_COLOR hits every fruit of the target square's colour (without a target, the colour
        /// with the most fruit); ROW, COLUMN and SUDOKU hit the origin's row, column or the 3x3
        /// around it.
        /// </summary>
        public void SpecialEliminate(Square origin, EliminateType type, Square target, bool es)
        {
            List<Square> list;
            CrashType crashType = CrashType.NORMAL;
            if (type == EliminateType.SAME_COLOR)
            {
                crashType = CrashType.COLORFUL;
                int color = (target != null && target.MiddleItem != null) ? target.MiddleItem.color : GetMostColor();
                list = GetSquareByColor(color);
            }
            else
            {
                list = squareList.FindAll(s => s != origin &&
                    ((type == EliminateType.ROW && s.row == origin.row) ||
                     (type == EliminateType.COLUMN && s.col == origin.col) ||
                     (type == EliminateType.SUDOKU && Mathf.Abs(s.row - origin.row) <= 1 && Mathf.Abs(s.col - origin.col) <= 1)));
            }

            foreach (Square square in list)
            {
                square.OnInternalCrash(crashType, null, es);
            }
        }

        private int GetMostColor()
        {
            Dictionary<int, int> counts = new Dictionary<int, int>();
            int best = -1;
            foreach (Square square in squareList)
            {
                if (square.MiddleItem is MatchItem && !square.MiddleItem.destroying)
                {
                    int color = square.MiddleItem.color;
                    counts[color] = counts.ContainsKey(color) ? counts[color] + 1 : 1;
                    if (best < 0 || counts[color] > counts[best])
                    {
                        best = color;
                    }
                }
            }
            return best;
        }

        /// <summary>
        /// Squares whose middle piece is a fruit of this colour.
        /// </summary>
        public List<Square> GetSquareByColor(int color)
        {
            return squareList.FindAll(s => s.MiddleItem is MatchItem && s.MiddleItem.color == color);
        }

        public List<Square> GetAllSquares()
        {
            return new List<Square>(squareList);
        }

        /// <summary>
        /// Middle pieces with this data id; covered ones only when includeCovered.
        /// </summary>
        public List<Item> GetAllItemByID(int id, bool includeCovered)
        {
            List<Item> items = new List<Item>();
            foreach (Square square in squareList)
            {
                if (!includeCovered && square.CoverItem != null)
                {
                    continue;
                }
                if (square.MiddleItem != null && square.MiddleItem.baseData.id == id)
                {
                    items.Add(square.MiddleItem);
                }
            }
            return items;
        }

        /// <summary>
        /// Hits the squares one after another, interval apart, holding the tween flag until the
        /// last one is done.
        /// </summary>
        public void ShunXuInternalCrashItem(List<Square> squares, float interval, bool es)
        {
            SetTweenFlag(true);
            StartCoroutine(CrashOneByOne(squares, interval, es));
        }

        private IEnumerator CrashOneByOne(List<Square> list, float interval, bool es)
        {
            foreach (Square square in list)
            {
                SetTweenFlag(true);
                if (square != null)
                {
                    square.OnInternalCrash(CrashType.NORMAL, null, es);
                }
                yield return new WaitForSeconds(interval);
            }
            SetTweenFlag(false);
        }
    }
}
