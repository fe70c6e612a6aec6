/*
 * Holds a check for MaterialDocument that tells whether an article row from the families-articles
 * dataset can still be used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Sys.CoreGestor.DAL.FamiliesArticles;


namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Interaction logic for MaterialDocument.xaml
    /// </summary>
    public partial class MaterialDocument : Window,IDisposable
    {
        #region Public Properties

        #endregion Public Properties

        #region Private Methods
        /// <summary>
        /// Only rows marked Deleted are rejected. Added, modified, unchanged and detached rows all
        /// pass, since only a deleted row's current values can't be read.
        /// </summary>
        private Boolean IsValidArticle(DSFamiliesArticles.ArticlesRow article)
        {
            return article.RowState != System.Data.DataRowState.Deleted;
        }

        #endregion Private Methods

        #region Events
        #endregion Events

        #region Public Methods

        #endregion Public Methods

        #region Internal Methods

        #endregion Internal Methods

    }
}
