/*
 * Picks one of three cached cell layouts for a level list, based on the state text of each
 * LevelData item. Locked items get a wide grid with many columns. Items whose time text equals the
 * localized play word get a two-row label layout. All other items get that same layout with a
 * green number. The done and next layouts bind their labels by property name, so they follow later
 * changes through LevelData's notifications.
 */
using MyXamarinFunctions;
using Xamarin.Forms;

namespace Nortaren
{
    /// <summary>
    /// The three template properties also act as caches: a template assigned from outside before
    /// first use is returned instead of the one built here.
    /// </summary>
    public class LevelViewTemplateOLD : DataTemplateSelector
    {
        public DataTemplate LevelDoneTemplate { get; set; }
        public DataTemplate LevelNextTemplate { get; set; }
        public DataTemplate LevelLockedTemplate {get; set;}

        /// <summary>
        /// The template is chosen by comparing the record-time text with localized words, so the
        /// locked and next states depend on the display language. Any item that is not a LevelData
        /// throws at the cast. Each template is built once and kept in its property, so cells can
        /// be recycled.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // This check runs first, so an item whose time text is the locked word never reaches
            // the play comparison. A null RecordTimeSource matches neither word and gets the done
            // layout.
            if (((LevelData)item).RecordTimeSource == Lang.Get.Locked)
            {
                return LevelLockedTemplate ?? (LevelLockedTemplate = new DataTemplate(() =>
                {
                    // The grid has thirteen star columns whose weights add up to 100: one 48-wide
                    // slot and five 9-wide slots, separated by 1-wide gaps. Each column gets its
                    // weight out of 100, so the 48 column takes 48 percent of the width.
                    MyGrid cell = new MyGrid("", "")
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection {

                                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (48, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) },
                                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                                }
                    };
                    new MyImage("imageSource", "", "");
                    new MyText("recordTimeS", "000000", true, "", "", 1, "", true, 3);
                    return cell;
                }));
            }
            else
            {
                // Only items that are not locked reach this check. A time text equal to the play
                // word marks the next playable level; any other text is treated as a finished
                // level showing its record time.
                if (((LevelData)item).RecordTimeSource != Lang.Get.Play)
                {
                    // In the done layout the number label is green; otherwise it is built the same
                    // way as the next layout below.
                    return LevelDoneTemplate ?? (LevelDoneTemplate = new DataTemplate(() =>
                    {
                        Grid grid = new Grid
                        {
                            Padding = 10,
                            RowDefinitions =
                            {
                                new RowDefinition {Height = GridLength.Auto},
                                new RowDefinition {Height = GridLength.Auto}
                            },
                            ColumnDefinitions =
                            {
                                new ColumnDefinition {Width = GridLength.Auto},
                                new ColumnDefinition {Width = GridLength.Auto}
                            }
                        };  

                        Label labelNumber = new Label()
                        {
                            FontAttributes = FontAttributes.Bold,
                            TextColor = Color.Green
                        };
                        // A binding by name resolves against the cell's BindingContext, which is
                        // the LevelData item, so later NumberSource changes reach the label.
                        labelNumber.SetBinding(Label.TextProperty, "NumberSource");
                        Label labelTime = new Label()
                        {
                            FontAttributes = FontAttributes.Italic,
                            VerticalOptions = LayoutOptions.End
                        };
                        labelTime.SetBinding(Label.TextProperty, "RecordTimeSource");
                        
                        // Both labels go in column 1, the number in row 0 and the time in row 1;
                        // column 0 gets no child.
                        grid.Children.Add(labelNumber, 1, 0);
                        grid.Children.Add(labelTime, 1, 1);
                        return grid;
                    }));
                }
                else
                {
                    // The next layout is built like the done layout, except that the number keeps
                    // the default text colour.
                    return LevelNextTemplate ?? (LevelNextTemplate = new DataTemplate(() =>
                    {
                        Grid grid = new Grid
                        {
                            Padding = 10,
                            RowDefinitions =
                            {
                                new RowDefinition {Height = GridLength.Auto},
                                new RowDefinition {Height = GridLength.Auto}
                            },
                            ColumnDefinitions =
                            {
                                new ColumnDefinition {Width = GridLength.Auto},
                                new ColumnDefinition {Width = GridLength.Auto}
                            }
                        };  

                        Label labelNumber = new Label()
                        {
                            FontAttributes = FontAttributes.Bold
                        };
                        labelNumber.SetBinding(Label.TextProperty, "NumberSource");
                        Label labelTime = new Label()
                        {
                            FontAttributes = FontAttributes.Italic,
                            VerticalOptions = LayoutOptions.End
                        };
                        // In this branch RecordTimeSource equalled the play word when the template
                        // was chosen, so the label shows that word.
                        labelTime.SetBinding(Label.TextProperty, "RecordTimeSource");
                        
                        grid.Children.Add(labelNumber, 1, 0);
                        grid.Children.Add(labelTime, 1, 1);
                        return grid;
                    }));
                }
            }
        }
    }
}
