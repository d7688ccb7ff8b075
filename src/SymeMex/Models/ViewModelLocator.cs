/*
 * Hands out one shared instance of each view-model type, creating it on the first request. The
 * cache is static, so every ViewModelLocator object returns the same instances, and view models
 * that reach each other through the locator share state.
 */
using System;
using System.Collections.Generic;
using SymeMex.Localisation;
using SymeMex.Platform;

namespace SymeMex.Models
{
    public class ViewModelLocator
    {
        static readonly Dictionary<Type, object> viewModels = new Dictionary<Type, object>();

        T CreateViewModel<T>() where T : new()
        {
            var type = typeof(T);
            // The first request for a type builds it with its parameterless constructor and stores
            // it under that type. Later requests return the stored object.
            if (!viewModels.TryGetValue(type, out object viewModel))
            {
                viewModel = new T();
                viewModels[type] = viewModel; 
            }

            return (T)viewModel;
        }

        /// <summary>
        /// Each property below goes through CreateViewModel, so repeated reads return the same
        /// instance.
        /// </summary>
        public LoginViewModel Login { get { return CreateViewModel<LoginViewModel>(); } }

        public SettingsViewModel Settings { get { return CreateViewModel<SettingsViewModel>(); } }

        public SelectSurveyViewModel SelectSurveys { get { return CreateViewModel<SelectSurveyViewModel>(); } }

        public SyncViewModel Sync { get { return CreateViewModel<SyncViewModel>(); } }

        public SetURLViewModel SetURL { get { return CreateViewModel<SetURLViewModel>(); } }

        public AboutViewModel About { get { return CreateViewModel<AboutViewModel>(); } }

        public StatsViewModel Stats { get { return CreateViewModel<StatsViewModel>(); } }

        public SurveyViewModel Survey { get { return CreateViewModel<SurveyViewModel>(); } }

        public ManagePartialsViewModel Partials { get { return CreateViewModel<ManagePartialsViewModel>(); } }

        public MicrophoneViewModel Microphone { get { return CreateViewModel<MicrophoneViewModel>(); } }

    }
}
