/*
 * Content view that draws a tappable rating row of ten images and records the tapped position in
 * starIndex. Images 0 to 4 are filled stars and 5 to 9 are empty stars. For each position i,
 * exactly one of image i and image i+5 is visible. Tapping either image of a position redraws the
 * row through updateStarDisplay and stores the rating.
 */
using BelreNo.Utils;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
    /// <summary>
    /// Derives from ContentView, so subclasses show the star row as their Content unless they
    /// replace it.
    /// </summary>
    public class BaseViewModel : ContentView
    {

        #region Property : Star
        /// <summary>
        /// Ten entries: 0 to 4 hold filled images, and 5 to 9 hold their empty counterparts.
        /// </summary>
        ObservableCollection<StarViewModel> StarList;
        StackLayout starStack;

        /// <summary>
        /// -1 until a star is tapped, then the index reported by the last tapped position.
        /// </summary>
        public int starIndex { get; set; }

        #endregion

        #region constructor
        public BaseViewModel() : base()
        {
            starIndex = -1;
            InitStarView();
        }
        #endregion
        #region star display function
        public void InitStarView()
        {
            try
            {
                StarList = new ObservableCollection<StarViewModel>();
                // Each entry is built with its position i.
                for (int i = 0; i < 10; i++)
                {
                    StarList.Add(new StarViewModel(i));
                }

                // Images are created in a separate pass because initStarDisplay and the
                // recognizers below need them to exist.
                for (int i = 0; i < 10; i++)
                {
                    StarList[i].Image = new Image();
                }
                initStarDisplay(StarList);
                // Each recognizer is shared by a filled star and its empty twin (0 and 5 here), so
                // tapping either image of a position gives the same rating.
                var tap0 = new TapGestureRecognizer();
                tap0.Tapped += (s, e) =>
                {
                    try
                    {
                        // Redraws using the index reported by entry 0, then stores that same index
                        // as the rating.
                        updateStarDisplay(StarList, StarList[0].getIndex());
                        starIndex = StarList[0].getIndex();
                    }
                    catch (Exception)
                    {

                    }
                };
                StarList[0].Image.GestureRecognizers.Add(tap0);
                StarList[5].Image.GestureRecognizers.Add(tap0);

                var tap1 = new TapGestureRecognizer();
                tap1.Tapped += (s, e) =>
                {
                    try
                    {
                        updateStarDisplay(StarList, StarList[1].getIndex());
                        starIndex = StarList[1].getIndex();
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("BaseViewModel InitStarView() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };
                StarList[1].Image.GestureRecognizers.Add(tap1);
                StarList[6].Image.GestureRecognizers.Add(tap1);

                var tap2 = new TapGestureRecognizer();
                tap2.Tapped += (s, e) =>
                {
                    try
                    {
                        updateStarDisplay(StarList, StarList[2].getIndex());
                        starIndex = StarList[2].getIndex();
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("BaseViewModel InitStarView() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };
                StarList[2].Image.GestureRecognizers.Add(tap2);
                StarList[7].Image.GestureRecognizers.Add(tap2);

                var tap3 = new TapGestureRecognizer();
                tap3.Tapped += (s, e) =>
                {
                    try
                    {
                        updateStarDisplay(StarList, StarList[3].getIndex());
                        starIndex = StarList[3].getIndex();
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("BaseViewModel InitStarView() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };
                StarList[3].Image.GestureRecognizers.Add(tap3);
                StarList[8].Image.GestureRecognizers.Add(tap3);

                var tap4 = new TapGestureRecognizer();
                tap4.Tapped += (s, e) =>
                {
                    try
                    {
                        updateStarDisplay(StarList, StarList[4].getIndex());
                        starIndex = StarList[4].getIndex();
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("BaseViewModel InitStarView() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };
                StarList[4].Image.GestureRecognizers.Add(tap4);
                StarList[9].Image.GestureRecognizers.Add(tap4);


                starStack = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = 0,
                    Spacing = 2
                };

                // Images are added in list order, filled first and then empty. Hidden images take
                // no space in a StackLayout, so the visible row reads as filled stars followed by
                // empty ones.
                foreach (StarViewModel star in StarList)
                {
                    starStack.Children.Add(star.Image);
                }

                Content = starStack;
            }
            catch (Exception ex)
            {
                // If setup fails before Content is assigned, the failure is logged and the view
                // shows no star row.
                DebugHelper.WriteLine("BaseViewModel InitStarView() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Shows positions 0 to StarIndex as filled and the rest as empty. Example: StarIndex 2
        /// shows filled images 0, 1 and 2 plus empty images 8 and 9, with 5, 6 and 7 hidden. A
        /// value of -1 shows all empty, and 4 or more shows all filled. Filled images come from the
        /// StarList field and empty ones from the parameter; the shown callers pass the field.
        /// </summary>
        public void updateStarDisplay(ObservableCollection<StarViewModel> starList, int StarIndex)
        {
            for (int i = 0; i < 5; i++)
            {

                if (i <= StarIndex)
                {
                    StarList[i].Image.IsVisible = true;
                    starList[i + 5].Image.IsVisible = false;
                }
                else
                {
                    StarList[i].Image.IsVisible = false;
                    starList[i + 5].Image.IsVisible = true;
                }

            }
        }

        /// <summary>
        /// Loops over the field, not the parameter. Filled images get their source and are hidden,
        /// while empty images get theirs and keep the default visibility, so the row starts as five
        /// empty stars.
        /// </summary>
        public void initStarDisplay(ObservableCollection<StarViewModel> starList)
        {
            for (int i = 0; i < StarList.Count; i++)
            {

                if (i < 5)
                {
                    StarList[i].Image.Source = "ic_star.png";
                    StarList[i].Image.IsVisible = false;
                }
                else
                {
                    StarList[i].Image.Source = "ic_star_empty.png";
                }

            }
        }



        #endregion
    }
}
