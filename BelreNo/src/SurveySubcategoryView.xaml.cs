/*
 * Fills a survey card from a bound SurveyModel and publishes the user's answer through the
 * bindable Value. Setting SurveyData copies the name and text into the labels and reveals only the
 * controls for that survey type. The button and star handlers then write the answer into Value,
 * where a TwoWay binding or a reader of Value can pick it up.
 */
using System;
using BelreNo.Controls;
using BelreNo.Enums;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Syncfusion.XForms.Buttons;
using TouchEffect;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class SurveySubcategoryView : BaseStackLayout
    {
        public static readonly BindableProperty SurveyDataProperty = BindableProperty.Create(nameof(SurveyData),typeof(SurveyModel),typeof(SurveySubcategoryView),null, propertyChanged:(bindable, oldValue, newValue) =>
        {
            if(bindable is SurveySubcategoryView view)
            {
                // A null SurveyData is ignored, so labels and controls keep whatever they showed
                // before.
                if(newValue is SurveyModel survey)
                {
                    view.TitleLabel.Text = survey.SurveyName;
                    view.BodyLabel.Text = survey.SurveyText;
                
                    // SurveyType is cast to the enum; a value matching no case shows only the
                    // title and body labels.
                    view.LeftButton.IsVisible = view.RightButton.IsVisible = false;
                    view.RatingView.IsVisible = view.ExtraButton.IsVisible = false;
                    switch ((SurveyType)survey.SurveyType)
                    {
                        case SurveyType.YesNoQuestion:
                            // An empty text keeps the translated Yes or No set in the XAML.
                            if(!StringHelpers.IsEmpty(survey.ButtonTextLeft))
                                view.LeftButton.Text = survey.ButtonTextLeft;
                            if(!StringHelpers.IsEmpty(survey.ButtonTextRight))
                                view.RightButton.Text = survey.ButtonTextRight;
                        
                            view.LeftButton.IsVisible = view.RightButton.IsVisible = true;
                        
                            break;
                        case SurveyType.Rating:
                            view.RatingView.IsVisible = true;
                            break;
                        case SurveyType.Deeplink:
                            // ExtraButton has no default text, so its label comes only from the
                            // model.
                            view.ExtraButton.Text = survey.ButtonText;
                            view.ExtraButton.IsVisible = true;
                            break;
                    }
                }
            }
        });

        public SurveyModel SurveyData
        {
            set{ SetValue(SurveyDataProperty,value);}
            get{ return (SurveyModel)GetValue(SurveyDataProperty);}
        }

        /// <summary>
        /// Holds "Yes", "No", the star position as text, or an empty string after the link button;
        /// it stays null until the user answers.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value),typeof(string),typeof(SurveySubcategoryView));

        public string Value
        {
            set{ SetValue(ValueProperty,value);}
            get{ return (string)GetValue(ValueProperty);}
        }
        
        public SurveySubcategoryView()
        {
            InitializeComponent();
        }

        void LeftClicked(System.Object sender, System.EventArgs e)
        {
            MessageHelper.Console("Yes clicked");
            Value = "Yes";
        }

        void RightClicked(System.Object sender, System.EventArgs e)
        {
            MessageHelper.Console("No clicked");
            Value = "No";
        }

        void ExtraClicked(System.Object sender, System.EventArgs e)
        {
            MessageHelper.Console("Extra clicked");
            // The link button is visible only once a SurveyModel was set. An empty URL opens no
            // link but still sets Value.
            if (!StringHelpers.IsEmpty(SurveyData.SurveyUrl))
            {
                App.ExecuteDeepLink(new Uri(SurveyData.SurveyUrl));
            }
            
            Value = "";
        }

        void StarSelected(System.Object sender, Xamarin.Forms.SelectedPositionChangedEventArgs e)
        {
            MessageHelper.Console($"Star position : {e.SelectedPosition}");
            // A SelectedPosition of 3 gives the Value "3".
            Value = e.SelectedPosition.ToString();
        }
    }
}
