#!/usr/bin/env python3
# (Part of the stand-in for Microsoft Word: the template that the stand-in reads.)
# Writes FeasibilityProjectReport.dotx, the plainest working template of the project summary
# report: a .dotx (zip) whose word/document.xml holds the bookmarks that
# CreateProjectSummaryReport.MatchBookMarkToProjectData and UpdateBookMarkText name.
# Usage: make_template.py OUTPUT.dotx
import sys, zipfile
from xml.sax.saxutils import escape

W = 'http://schemas.openxmlformats.org/wordprocessingml/2006/main'
ids = iter(range(1, 1000))

def run(text, bold=False):
    rpr = '<w:rPr><w:b/></w:rPr>' if bold else ''
    return '<w:r>%s<w:t xml:space="preserve">%s</w:t></w:r>' % (rpr, escape(text))

def mark(name, text=''):
    i = next(ids)
    return '<w:bookmarkStart w:id="%d" w:name="%s"/>%s<w:bookmarkEnd w:id="%d"/>' % (i, name, run(text) if text else '', i)

def p(*parts, style=None):
    ppr = '<w:pPr><w:pStyle w:val="%s"/></w:pPr>' % style if style else ''
    return '<w:p>%s%s</w:p>' % (ppr, ''.join(parts))

def field(label, name):
    return p(run(label + ': ', True), mark(name))

def cell(content='', bold=False):
    return '<w:tc><w:p>%s</w:p></w:tc>' % (content if content.startswith('<w:') else run(content, bold) if content else '')

def table(rows):
    return '<w:tbl><w:tblPr><w:tblStyle w:val="TableGrid"/></w:tblPr>%s</w:tbl>' % ''.join(
        '<w:tr>%s</w:tr>' % ''.join(r) for r in rows)

body = [
    p(run('Feasibility Project Report'), style='Heading1'),
    field('Project', 'ProjectName'), field('Project detail', 'projectNameDetail'),
    field('Company', 'Company'), field('Address', 'Address'),
    field('Description', 'ProjectDescription'), field('Prepared for', 'ProjectPreparedFor'),
    field('Prepared by', 'PreparedBy'), field('Manager', 'Manager'),
    field('Hurdle rate', 'ProjectHurdle'), field('Target rate', 'ProjectTargetRate'),
    p(run('Project Summary'), style='Heading2'),
]
for label, name in [
        ('Total revenue', 'ProjectTotalRevenue'), ('Total expense', 'ProjectTotalExpense'),
        ('Profit after finance', 'ProjectProfitAfterFinance'), ('Profit before finance', 'ProjectProfitBeforFinance'),
        ('Return on sales', 'ProjectReturnOnSales'), ('Return on costs', 'ProjectReturnOnCosts'),
        ('Equity to project costs', 'ProjectEquityToProjectCosts'), ('Benefit cost ratio', 'ProjectBCR'),
        ('IROC', 'ProjectIROC'), ('IRR after finance', 'ProjectIRRAF'), ('IRR before finance', 'ProjectIRRBF'),
        ('NPV after finance', 'ProjectNPVAF'), ('NPV before finance', 'ProjectNPVBF'),
        ('Profit to equity ratio', 'ProjectProfitToEquityRatio'), ('Maximum debt exposure', 'ProjectMaxDebtExposure'),
        ('Maximum debt exposure date', 'ProjectMaxDebtExposureDate'), ('Development to value ratio', 'ProjetDevtToValueRatio'),
        ('Payback period (months)', 'ProjectPaybackPeriod'), ('Total finance on loans', 'ProjectTotalFinanceLoans'),
        ('Breakeven, project overdraft', 'ProjectBreakevenProjectOverdraft'),
        ('Breakeven, cumulative cash', 'ProjectBreakevenCumulativeCash'),
        ('Total equity injection', 'ProjectTotalEquityInjection'), ('Expense present value', 'ProjectExpensePresentValue'),
        ('Revenue present value', 'ProjectRevenuePresentValue'), ('Residual land value', 'ProjectResidualLandValue'),
        ('Gross realisation value', 'ProjectGrossRealisationValue')]:
    body.append(field(label, name))
body += [
    p(run('Assumptions'), style='Heading2'),
    field('Description', 'ProjectAssumptionsDesciption'), field('Start', 'ProjectStart'), field('End', 'ProjectEnd'),
    field('Time', 'ProjectTimeStats'),
    p(run('Units: ', True), mark('ProjectFirstUnit'), run(' '), mark('ProjectFirstUnitDesc'), run(', '),
      mark('ProjectSecondUnit'), run(' '), mark('ProjectSecondUnitDesc')),
    p(run('Summary Cash Flow'), style='Heading2'),
    table([[cell(h, True) for h in ('Item', 'Amount', 'Total', 'Per first unit', 'Per second unit', '% of costs', '% of income')],
           [cell(mark('ProjectSummaryCashFlow'))] + [cell() for _ in range(6)]]),
    p(run('Finance'), style='Heading2'),
    table([[cell(h, True) for h in ('Facility', 'Loan amount', 'Drawdowns', 'Interest', 'Maximum debt exposure',
                                    '% of development cost', 'Notes', 'Equity IRR')],
           [cell(mark('ProjectFinanceDetails'))] + [cell() for _ in range(7)]]),
    p(run('Net Cash Flow After Finance'), style='Heading2'),
    p(mark('ProjectGraphNCFAF')),
    p(run('Sensitivity'), style='Heading2'),
    field('Horizontal axis', 'ProjectSenXAxisDesc'), field('Vertical axis', 'ProjectSenYAxisDesc'),
    field('Results', 'ProjectSenOutputDesc'), field('Timing changes', 'ProjectSenTimingChanges'),
    table([[cell()] + [cell(mark('ProjectSenXAxisPerc') if c == 0 else '') for c in range(7)]] +
          [[cell(mark('ProjectSenYAxisPerc') if r == 0 else '')] +
           [cell(mark('ProjectSenResults') if r == 0 and c == 0 else '') for c in range(7)] for r in range(7)]),
    p(mark('ProjectSensitiviesGraph1')),
    p(mark('ProjectSensitiviesGraph2')),
    p(run('Transactions'), style='Heading2'),
    p(mark('ProjectTransactionDetails')),
]

document = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
            '<w:document xmlns:w="%s"><w:body>%s<w:sectPr/></w:body></w:document>' % (W, ''.join(body)))

def style(sid, name, size):
    return ('<w:style w:type="paragraph" w:styleId="%s"><w:name w:val="%s"/><w:basedOn w:val="Normal"/>'
            '<w:next w:val="Normal"/><w:rPr><w:b/><w:sz w:val="%d"/></w:rPr></w:style>' % (sid, name, size))

styles = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n<w:styles xmlns:w="%s">'
          '<w:style w:type="paragraph" w:default="1" w:styleId="Normal"><w:name w:val="Normal"/></w:style>'
          '%s%s%s<w:style w:type="table" w:styleId="TableGrid"><w:name w:val="Table Grid"/><w:tblPr><w:tblBorders>'
          '%s</w:tblBorders></w:tblPr></w:style></w:styles>' % (
              W, style('Heading1', 'heading 1', 32), style('Heading2', 'heading 2', 26), style('Heading3', 'heading 3', 24),
              ''.join('<w:%s w:val="single" w:sz="4" w:space="0" w:color="auto"/>' % b
                      for b in ('top', 'left', 'bottom', 'right', 'insideH', 'insideV'))))

content_types = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
    '<Types xmlns="http://schemas.openxmlformats.org/package/2006/content-types">'
    '<Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/>'
    '<Default Extension="xml" ContentType="application/xml"/>'
    '<Override PartName="/word/document.xml" ContentType="application/vnd.openxmlformats-officedocument.wordprocessingml.template.main+xml"/>'
    '<Override PartName="/word/styles.xml" ContentType="application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml"/>'
    '</Types>')
rels = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
    '<Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">'
    '<Relationship Id="rId1" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" Target="word/document.xml"/>'
    '</Relationships>')
doc_rels = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
    '<Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">'
    '<Relationship Id="rId1" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles" Target="styles.xml"/>'
    '</Relationships>')

with zipfile.ZipFile(sys.argv[1], 'w', zipfile.ZIP_DEFLATED) as z:
    for name, data in [('[Content_Types].xml', content_types), ('_rels/.rels', rels),
                       ('word/document.xml', document), ('word/_rels/document.xml.rels', doc_rels),
                       ('word/styles.xml', styles)]:
        z.writestr(zipfile.ZipInfo(name, (2020, 1, 1, 0, 0, 0)), data, zipfile.ZIP_DEFLATED)
