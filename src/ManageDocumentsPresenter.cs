using System;
using DropFolderFaxBL;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenroRix
{

    /// <summary>
    /// Controls the iteraction between the ManageDocumentsView and related Model.
    /// </summary>
    public class ManageDocumentsPresenter
    {
        static log4net.ILog log = log4net.LogManager.GetLogger("ManageDocumentPresenter");

        #region Private Members

        /// <summary>
        /// The view.
        /// </summary>
        private IManageDocumentsView view;

        /// <summary>
        /// The current page number of a multi-page document.
        /// </summary>
        private int currentPageNumber = 0;

        /// <summary>
        /// The total number of pages in a multi-page document.
        /// </summary>
        private int totalPages = 0;

        #endregion Private Members

        /// <summary>
        /// Default constructor. Requires an instance of the view.
        /// </summary>
        /// <param name="view"></param>
        public ManageDocumentsPresenter(IManageDocumentsView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            this.view = view;
        }

        /// <summary>
        /// Initializes a new instance of the ManageDocumentsPresenter.
        /// </summary>
        /// <param name="documentList"></param>
        public void Initialize(Collection<string> documentList)
        {        
            view.DocumentList = documentList;
        }

        /// <summary>
        /// Opens the form.
        /// </summary>
        public void FormLoad()
        {
            // If DocumentList is empty, close the form
            if (view.DocumentList == null || view.DocumentList.Count < 1)
            {
                view.ShowMessage("No documents to manage");
                view.FormClose();
            }
            else
            {
                LoadDocuments();
            }
        }
        /// <summary>
        /// Cycles through the document list and loads the files into a list of TifDocuments to be displayed.
        /// </summary>
        private void LoadDocuments()
        {
            List<TifDocument> tList = new List<TifDocument>();
            // Rebinding resets paging state so Next and Previous do not carry over counts from the
            // previous document.
            currentPageNumber = 0;
            totalPages = 0;

            foreach (string str in view.DocumentList)
            {
                tList.Add(new TifDocument(str));
            }

            // With no documents left, the old preview is cleared instead of staying on screen.
            if (tList.Count < 1)
            {
                view.PreviewBackgroundImage = null;
            }
                
            // Reload/reset the list of documents.
            view.BindDocuments(tList);

        }

        public void RemoveDocument()
        {
            // SelectedDocumentIndex is -1 when nothing is selected. The list is rebound either
            // way, so the view stays in step with DocumentList.
            if (view.SelectedDocumentIndex != -1)
            {
                view.DocumentList.RemoveAt(view.SelectedDocumentIndex);
            }
            LoadDocuments();
        }

        /// <summary>
        /// Creates a preview of the selected document.
        /// </summary>
        public void CreatePreviewImage(int pageNumber)
        {
            using (TiffManager tm = new TiffManager(view.SelectedDocumentFileAndPath))
            {
                totalPages = tm.PageNumber;

                // A request for page 0 comes from selecting a new document, so the page counter
                // resets. Other pages are already tracked by Previous and Next.
                if (pageNumber == 0)  // first page
                {
                    currentPageNumber = 0;
                }

                // The view shows one-based numbers: index 0 displays as "1" of totalPages.
                view.CurrentPage = (pageNumber + 1).ToString();
                view.TotalPages = totalPages.ToString();

                tm.SetSpecificPage(pageNumber);
                // The preview is rendered at a fixed 304 by 418 thumbnail size after moving to the
                // requested page.
                view.PreviewBackgroundImage = tm.GetThumbnailImage(304, 418);
            }
        }


        /// <summary>
        /// When user clicks on Ok apply changes and close the form.
        /// </summary>
        public void Ok()
        {
            view.FormClose();
        }

        /// <summary>
        /// When the document index changes
        /// </summary>
        public void DocumentIndexChanged()
        {
            // Selection changes can fire while the list is unset or empty; a preview is built only
            // for a real selection.
            if ((view.DocumentList != null) && (view.SelectedDocumentIndex != -1))
            {
                CreatePreviewImage(0);   // 0 is for the first page
            }
          
        }

        /// <summary>
        /// Displays the previous page for multi-page document type.
        /// </summary>
        public void Previous()
        {
            if (view.SelectedDocumentIndex == -1)
            {
                return;
            }

            // Page indexes are zero-based, so the first page (0) has nothing before it.
            if (currentPageNumber < 1)
            {
                return;
            }

            currentPageNumber--;
            // Preview failures while paging are logged and reported, not thrown to the form. The
            // page counter has already moved, though.
            try
            {
                CreatePreviewImage(currentPageNumber);
            }
            catch (Exception ex)
            {
                log.Error("Error creating preview", ex);
                view.ShowMessage("Error creating preview");
            }
        }

        /// <summary>
        /// Displays the next page for multi-page document type.
        /// </summary>
        public void Next()
        {

            if (view.SelectedDocumentIndex == -1)
            {
                return;
            }

            // Compares against the page count from the last preview. For a 3-page file totalPages
            // is 3, so paging stops at index 2. While totalPages is 0, before any preview, the
            // check is -1 and never matches.
            if (currentPageNumber == totalPages - 1)
            {
                return;
            }

            currentPageNumber++;
            try
            {
                CreatePreviewImage(currentPageNumber);
            }
            catch (Exception ex)
            {
                log.Error("Error creating preview", ex);
                view.ShowMessage("Error creating preview");
            }
        }
    }
}
